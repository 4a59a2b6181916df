namespace Ingress
{
    /// <summary>
    /// How the terminal SDK connects (network first, as connection type 0 is the network one).
    /// </summary>
    public enum SDKConnectionType
    {
        Network,
        Serial,
        USB,
        VirtualCommPort
    }
}
