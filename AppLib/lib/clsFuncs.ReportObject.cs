using System;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Sets what every report takes from its screen: the date range (as dates, as "yyyy-MM-dd"
        /// for the queries and in the system's date format for the page), whether it is grouped,
        /// and the sort field and direction.
        /// </summary>
        public static void SetObjectReport(Report objReport, DateTime dtStart, DateTime dtEnd, bool isGrouping, string sSortBy, string sDirection)
        {
            if (objReport == null)
                return;
            objReport.dStartDate = dtStart;
            objReport.dEndDate = dtEnd;
            objReport.sStartDate = dtStart.ToString("yyyy-MM-dd");
            objReport.sEndDate = dtEnd.ToString("yyyy-MM-dd");
            objReport.DateStart = clsCommon.ToDateTimeFormatByCalendarType(dtStart, GetToStringDateFormat());
            objReport.DateEnd = clsCommon.ToDateTimeFormatByCalendarType(dtEnd, GetToStringDateFormat());
            objReport.IsGrouping = isGrouping;
            objReport.sSortBy = sSortBy ?? string.Empty;
            objReport.sDirection = sDirection ?? string.Empty;
        }

        /// <summary>Shows a department's number of users after its name in the tree, "Name (12)" (sAction "ADD" sets it).</summary>
        public static void UpdateDeparmentCount(System.Windows.Controls.TreeViewItem item, int iCount, string sAction)
        {
            System.Windows.Controls.StackPanel panel = item?.Header as System.Windows.Controls.StackPanel;
            if (panel == null || !string.Equals(sAction, "ADD", StringComparison.OrdinalIgnoreCase))
                return;
            System.Windows.Controls.TextBlock count = System.Windows.LogicalTreeHelper.FindLogicalNode(panel, "LblDepartmentCount") as System.Windows.Controls.TextBlock;
            if (count == null)
            {
                count = new System.Windows.Controls.TextBlock { Name = "LblDepartmentCount" };
                panel.Children.Add(count);
            }
            count.Text = " (" + iCount + ")";
        }
    }
}
