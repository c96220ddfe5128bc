/*
 * Values are explicit and none is 0, so an unset LicenseType holds 0, a value with no name.
 */
namespace Konstrukt.Licensing
{
    public enum LicenseType
    {
        Unknown = -100,
        System = -1,
        Trial = 1,
        Standard = 2,
        Subscription = 3
    }
}
