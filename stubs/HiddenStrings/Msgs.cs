// Stand-in for the hidden-string class Msgs: a placeholder made from the key, nothing decoded.
public static class Msgs
{
    public static string GetMsg(int key) => global::Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(key);
}
