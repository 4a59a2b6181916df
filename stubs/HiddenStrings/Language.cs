// Stand-in for the hidden-string class Language: a placeholder made from the key, nothing decoded.
public static class Language
{
    public static string Find(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    public static string return_words_sorted_by_idx(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    // Keys given by name: their placeholder is the name.
    public static string Normal => nameof(Normal);

    public static string gstrNormal => nameof(gstrNormal);
}
