namespace AppLib.Data.api
{
    /// <summary>An attendance punch that the ADMS server keeps: user (pin), time, in/out state, verify type, work code, terminal, photo address.</summary>
    public class AdmsAttTransaction
    {
        public string pin { get; set; }
        public string checkTime { get; set; }
        public string state { get; set; }
        public string verifyType { get; set; }
        public string workCode { get; set; }
        public string sn { get; set; }
        public string photoPath { get; set; }
    }
}
