namespace Ingress
{
    /// <summary>
    /// How the client talks to a terminal (0, TCP/IP, is the one the code tests as a number).
    /// </summary>
    public enum clsEnumCommunicationMode
    {
        TCPIP,
        Serial,
        Internet,
        USB,
        Printer,
        Cloud,
        SpectraScan
    }
}
