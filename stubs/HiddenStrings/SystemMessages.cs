// Stand-in for the hidden-string class SystemMessages: each message key is given by name, its
// placeholder is the name; nothing decoded.
public static class SystemMessages
{
    public const string i2861 = nameof(i2861);
}
