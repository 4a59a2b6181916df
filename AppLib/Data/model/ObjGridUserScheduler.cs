namespace AppLib.Data.model
{
    /// <summary>A user scheduler task as the scheduler grid shows it: the stored task and its display texts.</summary>
    public class ObjGridUserScheduler : objUserScheduler
    {
        public int SystemUserID { get; set; }
        public string DeviceName { get; set; }
        public string UserName { get; set; }
        public string Data { get; set; }
        public string Status { get; set; }
        public int iStatus { get; set; }
        public string ActionDateTime { get; set; }
    }
}
