namespace Ingress
{
    /// <summary>
    /// How a terminal is reached (an IP address first, as connection type 0 is the network one).
    /// </summary>
    public enum TerminalConnectionType
    {
        IpAddress,
        SerialPort,
        U_SSB,
        USB2COM
    }
}
