using System.Collections.Generic;
using System.Data;
using AppLib.Data.model;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Fills a date combo box with its presets: first the user's own range, then today, this
        /// week, last week, the last 3, 7, 30 and 90 days and this month (the indexes 1 to 8 that
        /// the screens match their dates against). The list receives the items.
        /// </summary>
        public static void ComboBoxEdit_Selection_Date(List<SelectionDateClass> list, ComboBoxEdit cboDate)
        {
            string[][] presets =
            {
                new[] { "&&Custom;", "Custom" },
                new[] { "&&Today;", DateSelection.Today.ToString() },
                new[] { "&&This Week;", DateSelection.ThisWeek.ToString() },
                new[] { "&&Last Week;", DateSelection.LastWeek.ToString() },
                new[] { "&&Last 3 Days;", DateSelection.Last3day.ToString() },
                new[] { "&&Last 7 Days;", DateSelection.Last7day.ToString() },
                new[] { "&&Last 30 Days;", DateSelection.Last30day.ToString() },
                new[] { "&&Last 90 Days;", DateSelection.Last90day.ToString() },
                new[] { "&&This Month;", DateSelection.ThisMonth.ToString() },
                new[] { "&&Last Month;", DateSelection.LastMonth.ToString() },
                new[] { "&&Next Month;", DateSelection.NextMonth.ToString() },
                new[] { "&&Yesterday;", DateSelection.Yesterday.ToString() },
                new[] { "&&This Year;", DateSelection.ThisYear.ToString() }
            };
            list.Clear();
            foreach (string[] preset in presets)
                list.Add(new SelectionDateClass { sSelection = clsFuncs.PopulateMultilangual(preset[0]), sValueSelection = preset[1] });
            cboDate.DisplayMember = "sSelection";
            cboDate.ValueMember = "sValueSelection";
            cboDate.ItemsSource = list;
        }

        /// <summary>The state changes of standalone terminals in [dateFrom, dateTo), in the log grid's columns.</summary>
        public static DataTable GetMonitoringStandAloneStatus(string dateFrom, string dateTo, string sDevices, string sEvents)
        {
            return clsFuncs.GetMonitoringStandAloneStatusLog(dateFrom, dateTo, sDevices, sEvents);
        }
    }
}
