/*
 * Names a schedule with a selection flag; ScheduleID is a read-only view of iSchedule.
 */
namespace AppLib.model
{
    public class Schedule
    {
        public bool bIsChecked { get; set; }
        public int iSchedule { get; set; }
        public string sSchedule { get; set; }
        public int ScheduleID { get { return iSchedule; } }
    }
}
