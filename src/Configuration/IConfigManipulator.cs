/*
 * Writes one value into configuration at the given item path.
 */
namespace Konstrukt.Configuration
{
    public interface IConfigManipulator
    {
        void SaveConfigValue(string itemPath, object value);
    }
}
