// Stand-in for the hidden-string class AppStrings.StringTable: a placeholder made from the key, nothing decoded.
namespace AppStrings
{
    public static class StringTable
    {
        public static string Get(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
