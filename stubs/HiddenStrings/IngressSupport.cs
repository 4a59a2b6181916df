// Stand-in for the hidden-string class IngressSupport: a placeholder made from the key, nothing decoded.
public static class IngressSupport
{
    public static string ParseIMULanguageResource(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);

    /// <summary>Readies the string table in the original; there is nothing to ready here.</summary>
    public static void UnitTest()
    {
    }
}
