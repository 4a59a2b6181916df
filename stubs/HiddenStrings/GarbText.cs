// Stand-in for the hidden-string class GarbText: a placeholder made from the scrambled text, nothing decoded.
public static class GarbText
{
    public static string garb(string key) => key;
}
