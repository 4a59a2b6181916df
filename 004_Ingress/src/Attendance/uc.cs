using System.Data;

namespace Ingress.Attendance
{
    /// <summary>One row of the imported leave being matched to the attendance sheet.</summary>
    public class uc
    {
        public DataRow dRowLeave { get; set; }

        // The leave type that the row names (its LeaveType text).
        public bool Find(LeaveType leaveType)
        {
            return leaveType != null && leaveType.sLeave == dRowLeave["LeaveType"].ToString();
        }
    }
}
