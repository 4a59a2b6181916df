namespace Ingress
{
    /// <summary>
    /// The module kinds of a terminal that wUploadSMS leaves out.
    /// </summary>
    public enum TerminalModuleType
    {
        RFID,
        Wiegand_26_Bits_reader
    }
}
