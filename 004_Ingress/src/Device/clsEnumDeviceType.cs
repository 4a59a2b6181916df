namespace Ingress
{
    /// <summary>
    /// The kinds of terminal wAddDevice adds (compared with its device type list's value).
    /// </summary>
    public enum clsEnumDeviceType
    {
        ZKKeyTime,
        TA,
        TAM,
        G4G,
        BS4
    }
}
