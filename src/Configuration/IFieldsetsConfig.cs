/*
 * Exposes an ordered, read-only list of editor fieldsets.
 */
using Konstrukt.Collections;

namespace Konstrukt.Configuration
{
    public interface IFieldsetsConfig
    {
        KonstruktCollection<KonstruktEditorFieldsetConfig> Fieldsets { get; }
    }
}
