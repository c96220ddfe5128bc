/*
 * Generic contract for a builder whose Build produces a finished T.
 */
namespace Konstrukt.Configuration.Builders
{
    public interface IBuilder<T>
    {
        T Build();
    }
}
