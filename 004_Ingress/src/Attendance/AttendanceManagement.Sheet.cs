using System;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class AttendanceManagement
    {
        /// <summary>
        /// The attendance sheet's node, of the kind "AttendanceSheetReport" that the tree's
        /// selection and StoreAttendanceDetailsCallPanel open the sheet for (CallAttendanceSheet).
        /// It is added last, so the group positions StoreAttendanceDetailsCallPanel indexes stay.
        /// </summary>
        protected void GenerateAttendanceSheetItem()
        {
            try
            {
                TreeViewItem topNode = TreeViewHelpers.ControlInvoker.CreateCustomTreeViewItem(AppLib.lib.clsFuncs.PopulateMultilangual("考勤表"), "pack://application:,,,/Panoptes;component/Images/department.png", false, false);
                topNode.Tag = new object[] { 0, "考勤表", "AttendanceSheetReportTopNode", "AttendanceSheetReport" };
                AttendanceTreeView.Items.Add(topNode);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "GenerateAttendanceSheetItem", ex.ToString());
            }
        }
    }
}
