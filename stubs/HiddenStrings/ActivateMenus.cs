// Stand-in for the hidden-string class gPiKDMXxK4RuQWVJxJD.ActivateMenus: a placeholder made from the key, nothing decoded.
namespace gPiKDMXxK4RuQWVJxJD
{
    public static class ActivateMenus
    {
        public static string z4YfmDYFPOC(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
    }
}
