// Stand-in for the hidden-string class Words.ohEJ1DRXN6nDsWuknVi: a placeholder made from the key, nothing decoded.
namespace Words
{
    public static class ohEJ1DRXN6nDsWuknVi
    {
        public static string z4YfmDYFPOC(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
