using System.Data;

namespace Ingress.Attendance
{
    /// <summary>The holidays and leave types of the year that a roster screen last opened (loaded by the screen).</summary>
    public static class clsRosterGlobal
    {
        public static DataTable gHoliday;
        public static DataTable gLeavetype;
    }
}
