// Stand-in for the hidden-string class StringResources.StringResources: a placeholder made from the key, nothing decoded.
namespace StringResources
{
    public static class StringResources
    {
        public static string GetString2(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
