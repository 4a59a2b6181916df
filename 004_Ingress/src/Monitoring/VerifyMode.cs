namespace Ingress.Monitoring
{
    /// <summary>
    /// How a standalone terminal verified a person (the verify code of its transaction).
    /// </summary>
    public enum VerifyMode
    {
        Password = 0,
        Fingerprint = 1,
        Card = 2,
        Face = 15
    }
}
