/*
 * Inserts a hyphen after every pos characters, so Hyphenate("abcdef", 2) gives "ab-cd-ef".
 */
using System.Text;

namespace Konstrukt;

internal static class StringExtensions
{
    public static string Hyphenate(this string str, int pos)
    {
        // With pos 0, each insert would lengthen the string as fast as i advances, so the loop
        // would never end.
        if (pos < 1)
        {
            return str;
        }

        var builder = new StringBuilder(str);
        
        for (var i = pos; i < builder.Length; i += pos + 1)
        {
            builder.Insert(i, "-");
        }

        return builder.ToString();
    }
}
