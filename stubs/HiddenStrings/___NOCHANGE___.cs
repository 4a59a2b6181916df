// Stand-in for the hidden-string class AppLib.lib.___NOCHANGE___: a placeholder made from the key, nothing decoded.
namespace AppLib.lib
{
    public static class ___NOCHANGE___
    {
        public static string m0l214GoiIx(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

        /// <summary>An enum value's name as text.</summary>
        public static string ikI221YS8LQ(System.Enum value) => value.ToString();
    }
}
