// Stand-in for the hidden-string class Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi. It decodes nothing:
// each key gives a placeholder, the key's number as text. The other hidden-string classes of this
// folder are the other names the files call it by and hand their keys on to this one.
using System.Globalization;

namespace Jqjn5mRAshI2bvUF4lw
{
    public static class ohEJ1DRXN6nDsWuknVi
    {
        public static string z4YfmDYFPOC(int key) => key.ToString(CultureInfo.InvariantCulture);
    }
}
