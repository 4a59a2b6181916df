using System.Data;

namespace Ingress.Attendance
{
    /// <summary>One row of the imported leave being matched to the attendance sheet.</summary>
    public class uc
    {
        public DataRow dRowLeave { get; set; }
    }
}
