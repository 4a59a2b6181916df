// Stand-in for the hidden-string class Language: a placeholder made from the key, nothing decoded.
public static class Language
{
    public static string Find(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    /// <summary>A key given by name: its placeholder is the name.</summary>
    public static string Normal => nameof(Normal);
}
