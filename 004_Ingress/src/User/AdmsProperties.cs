namespace Ingress.User
{
    /// <summary>Names of the tables of a terminal that the ADMS/WDMS server keeps.</summary>
    internal static class AdmsProperties
    {
        public enum TableName
        {
            USER,
            FingerprintTemplateData,
            FaceTemplateData,
            Person
        }
    }
}
