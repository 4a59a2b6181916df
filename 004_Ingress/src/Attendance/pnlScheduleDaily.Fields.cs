using System.Collections.Generic;
using System.Windows;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using AppLib.model;

namespace Ingress.Attendance
{
    /// <summary>
    /// The constructor of pnlScheduleDaily, the state its pieces share (the schedule shown, its
    /// values as loaded, the lists its boxes offer) and the handlers its wiring names that no piece holds.
    /// </summary>
    public partial class pnlScheduleDaily
    {
        public pnlScheduleDaily()
        {
            InitializeComponent();
            AttachLayoutEvents();
        }

        /// <summary>The ID of the schedule shown.</summary>
        private int iScheduleID;
        /// <summary>Set while the panel is in edit mode.</summary>
        private bool isEditState;
        private bool _IsEditState;
        private bool isTabLoaded;
        private bool isProcessingCheckBox;
        private string status = string.Empty;
        private string currentLanguageCode = string.Empty;

        private string sID_old = string.Empty;
        private string sName_old = string.Empty;
        private string sDesc_old = string.Empty;
        /// <summary>The audit text of the schedule's ID and name before the change.</summary>
        private string sAuditCaption = string.Empty;
        private string txtFlexiOTBreakOld = string.Empty;
        /// <summary>The flexible OT break and exclude-OT-break values as loaded, restored on cancel.</summary>
        private string strFlexiOTBreakLoaded = string.Empty;
        private bool isExcludeOTBreakLoaded;

        private List<LeaveType> leaveTypes;
        private object roundingList;
        private object deviceList;
        private object defaultControlList;
        private object leaveTypeList;

        /// <summary>
        /// A box of minutes: whole minutes, and none (0 or no number) shows as an empty box, as a
        /// stored "0" does when the schedule is loaded.
        /// </summary>
        private void MinuteField_LostFocus(object sender, RoutedEventArgs e)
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
        private void HourField_LostFocus(object sender, RoutedEventArgs e)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || txt.Text.Trim() == string.Empty) return;
            txt.Text = SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute
                ? clsFuncs.ConvertHHTOHM(txt.Text)
                : clsFuncs.ConvertHMToHH(clsFuncs.ConvertHHTOHM(txt.Text));
        }

        /// <summary>Fills a leave-type box from the leave types, the empty entry first.</summary>
        private void BindLeaveTypeList(ComboBoxEdit cbo)
        {
            cbo.ItemsSource = leaveTypes;
            cbo.DisplayMember = "sLeave";
            cbo.ValueMember = "iLeave";
        }

        /// <summary>Fills a rounding box from the rounding methods (caption Name, stored value Code).</summary>
        private void BindRoundingList(ComboBoxEdit cbo)
        {
            cbo.ItemsSource = roundingList;
            cbo.DisplayMember = "Name";
            cbo.ValueMember = "Code";
        }
    }
}
