/*
 * Describes a leave type, with read-only properties that expose iLeave or sLeave under other
 * names.
 */
namespace AppLib.model
{
    public class LeaveType
    {
        public bool bLeave { get; set; }
        public int iLeave { get; set; }
        public string sLeave { get; set; }
        public string sLeaveTypeName { get; set; }
        public int iLeaveTypeCode { get; set; }
        /// <summary>
        /// LeaveTypeID and iLean both return iLeave, so setting iLeave = 3 makes both read 3.
        /// </summary>
        public int LeaveTypeID { get { return iLeave; } }
        public int iLean { get { return iLeave; } }
        /// <summary>
        /// LeaveTypeName and sLean return sLeave, not sLeaveTypeName.
        /// </summary>
        public string LeaveTypeName { get { return sLeave; } }
        public string sLean { get { return sLeave; } }
    }
}
