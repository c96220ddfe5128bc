using Umbraco.Cms.Core.PropertyEditors;

namespace Konstrukt.PropertyEditors;

/// <summary>
/// Configuration for the Konstrukt Entity Picker property editor.
/// </summary>
public class KonstruktEntityPickerConfiguration
{
    /// <summary>
    /// The alias of the collection to pick entities from.
    /// </summary>
    [ConfigurationField("collection", "Collection", "/App_Plugins/Konstrukt/backoffice/prevalues/collectionpicker.html", HideLabel = true)]
    public string Collection { get; set; }

    /// <summary>
    /// The minimum number of items that must be selected.
    /// </summary>
    [ConfigurationField("minItems", "Minimum number of items", "number", Description = "Enter the minimum number of items that can be selected")]
    public int MinItems { get; set; }

    /// <summary>
    /// The maximum number of items that may be selected.
    /// </summary>
    [ConfigurationField("maxItems", "Max number of items", "number", Description = "Enter the maximum number of items that can be selected")]
    public int MaxItems { get; set; }

    /// <summary>
    /// Whether to show a button to open the selected item in the backoffice.
    /// </summary>
    [ConfigurationField("showOpen", "Show open button", "boolean", Description = "Show a button to redirect the back office to the editor page of the selected item.")]
    public bool ShowOpenButton { get; set; }
}
