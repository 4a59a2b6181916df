namespace Ingress.Device
{
    /// <summary>
    /// One entry of the communication mode lists of pnlDevice and wAddDevice: the value kept (sID,
    /// the ValueMember) and the text shown (sName, the DisplayMember).
    /// </summary>
    public class CommunicationMode
    {
        public string sID { get; set; }
        public string sName { get; set; }
    }
}
