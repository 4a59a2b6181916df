// Stand-in for the hidden-string class MultiLanguage: a placeholder made from the key, nothing decoded.
public static class MultiLanguage
{
    public static string ConvertText(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    // Keys given by name: their placeholder is the name.
    public static string Device_ANE_String156 => nameof(Device_ANE_String156);

    public static string Device_ANE_String159 => nameof(Device_ANE_String159);

    public static string Device_ANE_String326 => nameof(Device_ANE_String326);
}
