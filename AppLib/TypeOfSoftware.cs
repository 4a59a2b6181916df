namespace AppLib
{
    /// <summary>
    /// The edition of the suite that is running (SystemSettings.SoftwareType).
    /// </summary>
    public enum TypeOfSoftware
    {
        Ingress,
        Brasarix,
        Biometric
    }
}
