// Stand-in for the hidden-string class AppLib.Data.Color565 (its Encode hands out a hidden string
// by key). It decodes nothing: each key gives a placeholder, the key's number as text.
using System.Globalization;

namespace AppLib.Data
{
    public static class Color565
    {
        public static string Encode(ulong key) => key.ToString(CultureInfo.InvariantCulture);
    }
}
