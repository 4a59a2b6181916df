// Stand-in for the hidden-string class StringDecryptor (GetString): a placeholder made from the key, nothing decoded.
public static class StringDecryptor
{
    public static string GetString(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
}
