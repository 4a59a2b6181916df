// Stand-in for the hidden-string class StringResource: a placeholder made from the key, nothing decoded.
public static class StringResource
{
    public static string Get(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
}
