// Stand-in for the hidden-string class ISystem: a placeholder made from the key, nothing decoded.
public static class ISystem
{
    public static string rs(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
}
