namespace Ingress
{
    /// <summary>
    /// pnlDevice's communication mode list by position (TCP/IP first).
    /// </summary>
    public enum CommMode
    {
        TCPIP,
        USBStorage
    }
}
