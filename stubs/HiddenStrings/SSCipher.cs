// Stand-in for the hidden-string class SSCipher (encrypted texts): a placeholder made from the cipher text, nothing decrypted.
public static class SSCipher
{
    public static string Decrypt(string cipherText) => cipherText;
}
