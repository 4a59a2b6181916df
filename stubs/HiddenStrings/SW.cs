// Stand-in for the hidden-string class Config.SW: a placeholder made from the key, nothing decoded.
namespace Config
{
    public static class SW
    {
        public static string xQ4DZzYjji(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
