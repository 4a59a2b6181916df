namespace AppLib.model
{
    public class LeaveType
    {
        public bool bLeave { get; set; }
        public int iLeave { get; set; }
        public string sLeave { get; set; }
    }
}
