// Stand-in for the hidden-string class Sc1QerBghkSkU4UPfY8: a placeholder made from the key (the key
// itself), nothing decoded.
public static class Sc1QerBghkSkU4UPfY8
{
    public static string IPV1Qd9R5o2JLSxMaai(string key) => key;
}
