namespace Ingress
{
    /// <summary>
    /// The node types wUploadSMS searches its tree for.
    /// </summary>
    public static class SEARCHTAG
    {
        public const string DEVICE = "DEVICE";
        public const string DEVICEGROUP = "DEVICEGROUP";
    }
}
