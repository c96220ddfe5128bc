/*
 * Turns a model value into an editor string through the supplied format function; mapping back
 * always throws NotSupportedException, so the value is display-only.
 */
namespace Konstrukt.Mapping;

internal class ReadOnlyValueMapper : KonstruktValueMapper
{
    private readonly Func<object, string> _format;

    public ReadOnlyValueMapper(Func<object, string> format)
    {
        _format = format;
    }

    public override object? ModelToEditor(object input)
    {
        return _format(input);
    }

    public override object? EditorToModel(object input)
    {
        throw new NotSupportedException("ReadOnly value mapping does not support mapping the value back to a model.");
    }
}
