/*
 * Ascending is 0, so it is the default, and the repository's default sort parameters use the same
 * value.
 */
namespace Konstrukt
{
    public enum SortDirection
    {
        Ascending,
        Descending,
    }
}
