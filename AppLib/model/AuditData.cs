using System;

namespace AppLib.model
{
    /// <summary>
    /// One punch being processed: its record ID, time, user, direction, work code and terminal,
    /// whether an existing sheet row is kept, its check flags, and the day and slot it was
    /// counted on.
    /// </summary>
    public class AuditData
    {
        public string id { get; set; }
        public DateTime cDate { get; set; }
        public bool isKeep { get; set; }
        public string workcode { get; set; }
        public string userid { get; set; }
        public string checktype { get; set; }
        public string serialno { get; set; }
        public int flag { get; set; }
        public int isValid { get; set; } = 1;
        public DateTime attendDate { get; set; }
        public int attendSlot { get; set; }
    }
}
