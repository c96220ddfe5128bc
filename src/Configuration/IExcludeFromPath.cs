namespace Konstrukt.Configuration
{
    /// <summary>
    /// Marks a structural item, such as a tree group, that adds no segment to the path of its
    /// children.
    /// </summary>
    public interface IExcludeFromPath
    {
    }
}
