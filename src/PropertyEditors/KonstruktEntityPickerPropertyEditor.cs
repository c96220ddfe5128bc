/*
 * Registers a backoffice data editor under the alias Konstrukt.EntityPicker that stores its value
 * as a string and renders from the given view. The editor keeps the IO helper and configuration
 * parser it receives so that it can build its configuration editor, which binds the editor
 * settings to KonstruktEntityPickerConfiguration.
 */
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Services;

namespace Konstrukt.PropertyEditors;

[DataEditor(
    "Konstrukt.EntityPicker",
    "Konstrukt Entity Picker",
    "/App_Plugins/Konstrukt/backoffice/propertyeditors/entitypicker.html",
    ValueType = ValueTypes.String)]
public class KonstruktEntityPickerPropertyEditor : DataEditor
{
    private readonly IIOHelper _ioHelper;
    private readonly IEditorConfigurationParser _editorConfigurationParser;

    /// <summary>
    /// Both stored services are used only when CreateConfigurationEditor builds a new configuration
    /// editor. EditorType.PropertyValue marks this as a property value editor.
    /// </summary>
    public KonstruktEntityPickerPropertyEditor(IDataValueEditorFactory dataValueEditorFactory, IIOHelper ioHelper, IEditorConfigurationParser editorConfigurationParser)
        : base(dataValueEditorFactory, EditorType.PropertyValue)
    {
        _ioHelper = ioHelper;
        _editorConfigurationParser = editorConfigurationParser;
    }

    // Create a custom configuration editor
    protected override IConfigurationEditor CreateConfigurationEditor() => new KonstruktEntityPickerConfigurationEditor(_ioHelper, _editorConfigurationParser);
}

public class KonstruktEntityPickerConfigurationEditor : ConfigurationEditor<KonstruktEntityPickerConfiguration>
{
    public KonstruktEntityPickerConfigurationEditor(IIOHelper ioHelper, IEditorConfigurationParser editorConfigurationParser)
        : base(ioHelper, editorConfigurationParser)
    {
    }
}
