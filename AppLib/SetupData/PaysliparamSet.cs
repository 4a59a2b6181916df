namespace AppLib.SetupData
{
    /// <summary>
    /// The payslip parameters that the overtime passes of the attendance calculation work with:
    /// the overtime minutes of each rule, its on/off flags, the period type (PERTIND), the day
    /// types that are mandatory (weekMandatory), the paid work codes (PAYWORKCODE, a quoted list)
    /// and whether the range crosses the end of a pay period (blCTEPP).
    /// </summary>
    public class PaysliparamSet
    {
        public int PUNCHEDOTM { get; set; }
        public int INSUFHRSOTM { get; set; }
        public int FICALOTM { get; set; }
        public int PUNCHEDMUSTERM { get; set; }
        public int shiftrostergap { get; set; }
        public bool SHIFTROSTERGAPVL { get; set; }
        public bool SHIFTROSTEROTM { get; set; }
        public bool SIXTHOTIND { get; set; }
        public int SIXTHOTM { get; set; }
        public bool HOLOTIND { get; set; }
        public bool NWOHOLS { get; set; }
        public int NWOHOLSM { get; set; }
        public bool bolHolsOTP { get; set; }
        public bool OTEXCEEDIND { get; set; }
        public int OTEXCEEDM { get; set; }
        public bool NORMHOURSIND { get; set; }
        public bool OTHRSIND { get; set; }
        public string PERTIND { get; set; }
        public bool DAILYWRK { get; set; }
        public DisplayAttendanceApproval ROOTAPPROVALSTATUS { get; set; }
        public string PAYWORKCODE { get; set; } = string.Empty;
        public bool[] weekMandatory { get; set; } = new bool[4];
        public bool blCTEPP { get; set; }
    }
}
