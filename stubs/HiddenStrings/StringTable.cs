// Stand-in for the hidden-string class StringTable: a placeholder made from the key, nothing decoded.
public static class StringTable
{
    public static string Get(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    public static string x8axs7q79d(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
}
