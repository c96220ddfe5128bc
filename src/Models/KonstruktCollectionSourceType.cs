/*
 * Where a collection source is hosted; Section is 0 and the default.
 */
namespace Konstrukt.Models
{
    public enum KonstruktCollectionSourceType
    {
        Section,
        ContextApp,
        Dashboard,
        VirtualSubTree,
    }
}
