using System.Data;
using System.Windows.Controls;

namespace Ingress.reports
{
    // Members of pnlReport_ClockingSchedule that its code calls and whose piece is lost.
    public partial class pnlReport_ClockingSchedule : UserControl
    {
        /// <summary>The chosen schedules with their weekday settings.</summary>
        private DataSet Report_GetClockingSchedule(string scheduleIDs)
        {
            return AppLib.Data.Function.Report_GetClockingSchedule(scheduleIDs);
        }
    }
}
