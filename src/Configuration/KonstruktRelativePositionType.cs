/*
 * Places one thing before or after another; Before is 0 and the default.
 */
namespace Konstrukt.Configuration
{
    public enum KonstruktRelativePositionType
    {
        Before,
        After
    }
}
