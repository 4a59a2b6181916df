// Stand-in for the hidden-string class TDxGxZgWAacW3gf61YjH: a placeholder made from the key (the key
// itself), nothing decoded.
public static class TDxGxZgWAacW3gf61YjH
{
    public static string zEaJ8vdVgq5RdUVoZmJ(string key) => key;
}
