using System;

namespace AppLib.model
{
    /// <summary>The start and end of a sheet shift's schedule on its day; IsValid when the shift has a schedule with working time.</summary>
    public class ObjScheduleTimeInfo
    {
        public bool IsValid { get; set; }
        public DateTime dtStartTime { get; set; }
        public DateTime dtEndTime { get; set; }
    }
}
