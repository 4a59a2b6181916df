// Stand-in for the hidden-string class vChdUmS9oLXzyBgeMrWp.FFijmekjtA3yCkwXNaHL: a placeholder made from the key, nothing decoded.
namespace vChdUmS9oLXzyBgeMrWp
{
    public static class FFijmekjtA3yCkwXNaHL
    {
        public static string KEtimrP8YEP(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
