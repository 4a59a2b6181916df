// Stand-in for the hidden-string class StringEncryptor (DeobfuscateStream): hands on the key, nothing decoded.
public static class StringEncryptor
{
    public static int DeobfuscateStream(byte[] data, int key) => key;
}
