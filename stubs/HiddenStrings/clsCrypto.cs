// Stand-in for the hidden-string class clsCrypto (Calrera_Decrypt): a placeholder made from the text, nothing decrypted.
public static class clsCrypto
{
    public static string Calrera_Decrypt(string text) => text;
}
