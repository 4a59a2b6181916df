/*
 * Holds one terminal log line, with every field, including Date, Time and CtrlSum, kept as an
 * unparsed string.
 */
namespace AppLib.model
{
    public class ObjETCOM
    {
        public string CtrlSum { get; set; }
        public string Date { get; set; }
        public string IO { get; set; }
        public string SerialNo { get; set; }
        public string TerminalID { get; set; }
        public string Time { get; set; }
        public string UserID { get; set; }
        public string VerifyType { get; set; }
        public string WorkCode { get; set; }
    }
}
