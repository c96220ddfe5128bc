using Konstrukt.Collections;
using Konstrukt.Mapping;
using System;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for settings built with the <see cref="Builders.Settings.KonstruktSettingsBuilder"/>
    /// </summary>
    public class KonstruktSettingsConfig : IFieldsetsConfig
    {
        /// <summary>
        /// Gets the settings type
        /// </summary>
        [Required]
        public Type SettingsType { get; internal set; }
        /// <summary>
        /// Gets the fieldsets to display on the settings page
        /// </summary>
        public KonstruktCollection<KonstruktEditorFieldsetConfig> Fieldsets { get; internal set; }
        /// <summary>
        /// The settings type is stored as given. [Required] is only checked by the validator.
        /// </summary>
        internal KonstruktSettingsConfig(Type settingsType)
        {
            this.SettingsType = settingsType;
            this.Fieldsets = new KonstruktCollection<KonstruktEditorFieldsetConfig>();
        }
    }
}
