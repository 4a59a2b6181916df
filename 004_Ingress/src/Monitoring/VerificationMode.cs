namespace Ingress.Monitoring
{
    /// <summary>
    /// The verification column value of a health-screening log that records a mask check.
    /// </summary>
    public enum VerificationMode
    {
        Mask = 1
    }
}
