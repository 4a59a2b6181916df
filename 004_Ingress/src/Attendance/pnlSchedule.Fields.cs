using System.Collections.Generic;
using AppLib.Data;
using System.Data;
using System.Windows;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// The constructor of pnlSchedule, the state its pieces share (the schedule shown, its values as
    /// loaded, the lists its boxes offer) and the handlers its wiring names that no piece holds.
    /// </summary>
    public partial class pnlSchedule
    {
        /// <summary>Sets a value of the progress bar (its SetValue).</summary>
        internal delegate void Callback(DependencyProperty dp, object value);

        public pnlSchedule()
        {
            InitializeComponent();
            ConnectHandlers();
        }

        /// <summary>The ID of the schedule shown.</summary>
        private int iScheduleID;
        /// <summary>Set while the panel is in edit mode; the paste handlers do nothing outside it.</summary>
        private bool isEditState;
        /// <summary>Set while a tab change is allowed to pass on to the module's tab.</summary>
        private bool isTabLoaded;
        private bool isEditing;
        private bool boolRequired;
        private string status = string.Empty;
        /// <summary>The language the captions were last set in.</summary>
        private string sLanguageCode = string.Empty;

        private string sID_old = string.Empty;
        private string sName_old = string.Empty;
        private string sDesc_old = string.Empty;
        /// <summary>The audit text of the schedule's ID and name before the change.</summary>
        private string sAuditCaption = string.Empty;
        private string strFlexiOTBreak = string.Empty;
        /// <summary>The flexible OT break and exclude-OT-break values as loaded, restored on cancel.</summary>
        private string strFlexiOTBreakLoaded = string.Empty;
        private bool isExcludeOTBreakLoaded;
        private string strIn = string.Empty, strBreak = string.Empty, strResume = string.Empty;
        private string strOut = string.Empty, strOT = string.Empty, strDone = string.Empty;

        private List<DefaultColumnName> defaultColumnNames;
        private object dayTypeList;
        private object roundingList;
        private object deviceList;

        /// <summary>
        /// A box of minutes: whole minutes, and none (0 or no number) shows as an empty box, as a
        /// stored "0" does when the schedule is loaded.
        /// </summary>
        private void txtMinutes_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null) return;
            int iMinutes = clsCommon.ToInt(txt.Text.Trim());
            txt.Text = iMinutes <= 0 ? string.Empty : iMinutes.ToString();
        }

        /// <summary>
        /// A box of hours: written in the system's hour format, "HH:mm" or hours with decimals
        /// ("1.5" and "01:30" are the same amount); an empty box stays empty.
        /// </summary>
        private void txtHours_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || txt.Text.Trim() == string.Empty) return;
            txt.Text = SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute
                ? clsFuncs.ConvertHHTOHM(txt.Text)
                : clsFuncs.ConvertHMToHH(clsFuncs.ConvertHHTOHM(txt.Text));
        }

        /// <summary>The IDs of the listed device names, comma-separated; names of no device are left out.</summary>
        private string GetLocationID(string[] deviceNames)
        {
            List<string> ids = new List<string>();
            using (DataTable devices = Function.Device())
                foreach (string name in deviceNames)
                    foreach (DataRow row in devices.Rows)
                        if (row["DeviceName"].ToString() == name.Trim())
                            ids.Add(row["DeviceID"].ToString());
            return string.Join(",", ids);
        }

        private void chkDoubleTime_Checked(object sender, RoutedEventArgs e) { ShowDoubleIgnore(sender, true); }

        private void chkDoubleTime_Unchecked(object sender, RoutedEventArgs e) { ShowDoubleIgnore(sender, false); }

        /// <summary>
        /// Double pay switched on for a kind of day (chkDoubleTime, _O, _H): its "ignore" option
        /// shows; switched off: the option hides and is cleared.
        /// </summary>
        private void ShowDoubleIgnore(object sender, bool show)
        {
            CheckEdit chk = sender as CheckEdit;
            if (chk == null) return;
            string[] parts = chk.Name.Split('_');
            string kind = parts.Length == 1 ? string.Empty : parts[1];
            System.Windows.Controls.TextBlock tbl = kind == "H" ? tblDoubleIgnore_H : kind == "O" ? tblDoubleIgnore_O : tblDoubleIgnore_R;
            CheckEdit ignore = kind == "H" ? chkDoubleIgnore_H : kind == "O" ? chkDoubleIgnore_O : chkDoubleIgnore;
            tbl.Visibility = ignore.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            if (!show) ignore.IsChecked = false;
        }
    }
}
