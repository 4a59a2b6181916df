/*
 * Shows a dialog for choosing a leave type and a date for one cell of a year grid, with an
 * optional hour field. After construction, LoadUI must be called: it sets the captions, rebuilds
 * the leave list from the leave-type table with the given id marked, and derives the date from the
 * grid row, column and year. It also shows or collapses the hour row. The radio handler then
 * clears that initial mark once another item is checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;

using AppLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winLeaveType.xaml
    /// </summary>
    public partial class winLeaveType : DXWindow
    {
        /// <summary>
        /// Bound to the list box; it is replaced with a new list on each populate, so references to
        /// an older list go stale.
        /// </summary>
        public List<LeaveType> _leaveCollection;
        /// <summary>
        /// The id passed to LoadUI; it stays 0 until then, and the radio handler compares against
        /// it.
        /// </summary>
        int LeaveId;

        public winLeaveType()
        {
            LeaveId = 0;

            InitializeComponent();

            this.DataContext = MainWindow.objMainWindow;
        }

       
        public void LoadUI(int id, int iRow, int iYear, GridColumn col, string sLeaveHour, bool isUserPlanner)
        {
            Populate_Multilangual();
            LeaveType_Populate(id);
            LeaveId = id;

            // Grid rows are zero-based months: row 0 gives 1, row 11 gives 12.
            int iMonth = iRow + 1;

            // The day is the part after the first underscore, e.g. "Day_15" gives 15. If the
            // header has none, the field name is used; if neither has one, indexing sDay[1]
            // throws.
            string[] sDay = col.HeaderCaption.ToString().Split('_');
            if (sDay.Length == 1)
                sDay = col.FieldName.ToString().Split('_');
            int iDay = Convert.ToInt32(sDay[1]);

            DateTime dt = clsFuncs.Convert_ToActualDateTime(iYear, iMonth, iDay);

            if (isUserPlanner)
            {
                // A height of 40 shows the hour row for the user planner; 0 collapses it.
                rDefLeaveHour.Height = new GridLength(40);

                // The Decimal setting gets a mask without the AM/PM designator, and other formats
                // add "tt".
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.Decimal)
                    txtLeaveHour.Mask = "hh:mm";
                else
                    txtLeaveHour.Mask = "hh:mm tt";
            }
            else
            {
                rDefLeaveHour.Height = new GridLength(0);
            }

            // An empty string keeps the control's current text.
            if (sLeaveHour != string.Empty)
                txtLeaveHour.Text = sLeaveHour;

            // Both pickers start on the same day, so the default range is that one date.
            datStart.DisplayDate(dt);
            datEnd.DisplayDate(dt);

            btnOK.IsDefault = true;
        }

        private void Populate_Multilangual()
        {
            Title = clsFuncs.PopulateMultilangual("14a57A64444d");
            tblLeaveHour.Text = clsFuncs.PopulateMultilangual("185Ihba8?3>a");
            tblDate.Text = clsFuncs.PopulateMultilangual("95?A9jjf4696?hh><h195A6"); //Date
            btnOK.Content = clsFuncs.PopulateMultilangual("d:?I:Cj>::bh"); //تأیید
            btnCancel.Content = clsFuncs.PopulateMultilangual("a49d6h;?;a>h"); //لغو
        }

        /// <summary>
        /// Rows whose LeaveId equals a get bLeave set; if ids repeat, each match is marked.
        /// </summary>
        private void LeaveType_Populate(int a)
        {
            _leaveCollection = new System.Collections.Generic.List<LeaveType>();

            try
            {
                using (System.Data.DataTable dt = clsSQL.LeaveType_Get())
                {
                    // A null or empty table leaves an empty list, which is still bound below.
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                int iLeave = Convert.ToInt32(dr["LeaveId"]);
                                string sLeave = dr["LeaveName"].ToString();

                                bool isCheck = false;
                                if (iLeave == a)
                                    isCheck = true;

                                _leaveCollection.Add(new LeaveType { sLeave = sLeave, iLeave = iLeave, bLeave = isCheck });
                            }
                        }
                    }
                }

                listBoxEdit1.ItemsSource = _leaveCollection; 
                listBoxEdit1.DisplayMember = "sLeave";
                listBoxEdit1.ValueMember = "iLeave";
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the dialog stays open with whatever the
                // list box held before.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "MainWindow.Attendance.winLoginReason", "DataTable_Populate", ex.ToString());
            }
        }

        /// <summary>
        /// Toggles every input and both buttons together, e.g. to make the dialog read-only.
        /// </summary>
        public void EnabledController(bool isEnabled)
        {
            listBoxEdit1.IsEnabled = isEnabled;
            txtLeaveHour.IsEnabled = isEnabled;
            datStart.IsEnabled = isEnabled;
            datEnd.IsEnabled = isEnabled;
            btnOK.IsEnabled = isEnabled;
            btnCancel.IsEnabled = isEnabled;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void rbLeaveIsCheck_Checked(object sender, RoutedEventArgs e)
        {
            // Clears the flag on the item whose id was passed to LoadUI, so that item no longer
            // reads as selected once another radio in the group is checked.
            FrameworkElement fe = sender as FrameworkElement;
            LeaveType checkedItem = fe != null ? fe.DataContext as LeaveType : null;
            foreach (LeaveType item in _leaveCollection)
            {
                // Example: LoadUI with id 3 marks item 3, and checking item 5 clears it. A sender
                // without a LeaveType DataContext leaves checkedItem null, so item 3 is cleared.
                if (item.iLeave == LeaveId && !ReferenceEquals(item, checkedItem))
                    item.bLeave = false;
            }
        }
    }

    /// <summary>
    /// One list entry: display name, id, and a flag that starts true only for the id passed to
    /// LoadUI.
    /// </summary>
    public class LeaveType
    {
        public string sLeave { get; set; }
        public int iLeave { get; set; }
        public bool bLeave { get; set; }
        public string sLeaveHour { get; set; }
    }
}
