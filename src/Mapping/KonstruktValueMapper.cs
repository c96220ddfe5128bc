/*
 * Converts values in both directions between a stored model and an editor.
 */
namespace Konstrukt.Mapping;

public abstract class KonstruktValueMapper
{
    public abstract object? ModelToEditor(object input);

    public abstract object? EditorToModel(object input);
}
