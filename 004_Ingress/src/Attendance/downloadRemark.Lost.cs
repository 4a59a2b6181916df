namespace Ingress.Attendance
{
    public partial class downloadRemark
    {
        /// <summary>The status log's separator line, written in black with no time.</summary>
        private const string LINE = "----------------------------------------";
    }
}
