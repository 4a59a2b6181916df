/*
 * Switches the flexi schedule panel between a locked state (blnUnchecked true) and an editable
 * one. Every call dims or restores the break and rounding controls and sets the work code and
 * ignore-break checkboxes. Only once loaded is true does it also block input, change which grid
 * columns can be edited, and save or restore the break settings through the Display fields. A lock
 * call should come before an unlock call so that the restore has saved values to write back.
 */
using DevExpress.Xpf.Editors;
using Ingress.Resources;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    public partial class pnlScheduleFlexi : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Until this is true, LockSettings changes only visibility, opacity and the two checkbox
        /// states, then returns early. It saves nothing and changes no grid columns.
        /// </summary>
        bool loaded = false;

        /// <summary>
        /// These two strings decide the checkbox states on unlock. An empty string means
        /// chkWorkCode or chkIgnoreBreak is checked.
        /// </summary>
        string strWorkCodeDisplay;
        string strBreakPairDisplay;
        /// <summary>
        /// Holds txtBreakTime's text from the last lock so that unlocking can put it back. If no
        /// lock has run since load, unlocking writes the field's default into the box.
        /// </summary>
        string strBreakDisplay;

        /// <summary>
        /// Break checkbox states saved on lock and written back on unlock. A value of false here
        /// unchecks the box on restore.
        /// </summary>
        bool blnBreakPaidDisplay;
        bool blnIncludeBreakDisplay;
        bool blnExcludeBreakDisplay;
        bool blnAutoAddDisplay;

        /// <summary>
        /// blnUnchecked true locks the panel and false unlocks it. The name is taken from the
        /// caller's unchecked checkbox.
        /// </summary>
        private void LockSettings(bool blnUnchecked)
        {
            // Rounding inputs are visible only when the panel is unlocked and chkRounding is
            // unchecked. For example, unlocked with rounding checked gives Hidden, and locked
            // gives Hidden whatever rounding is.
            txtRoundBreak.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            txtRoundResume.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            txtRoundOT.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            txtRoundDone.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            cboRoundBreak.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            cboRoundResume.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            cboRoundOT.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);
            cboRoundDone.Visibility = blnUnchecked == true ? Visibility.Hidden : (chkRounding.IsChecked == true ? Visibility.Hidden : Visibility.Visible);

            // Device combos depend only on the lock flag and ignore rounding.
            cboDeviceBreak.Visibility = blnUnchecked == true ? Visibility.Hidden : Visibility.Visible;
            cboDeviceResume.Visibility = blnUnchecked == true ? Visibility.Hidden : Visibility.Visible;
            cboDeviceOT.Visibility = blnUnchecked == true ? Visibility.Hidden : Visibility.Visible;
            cboDeviceDone.Visibility = blnUnchecked == true ? Visibility.Hidden : Visibility.Visible;

            // When locked, work code is unchecked and ignore-break is checked. When unlocked, each
            // box is checked only if its Display string is empty.
            chkWorkCode.IsChecked = blnUnchecked == false ? (strWorkCodeDisplay == "" ? true : false) : false;
            chkIgnoreBreak.IsChecked = blnUnchecked == false ? (strBreakPairDisplay == "" ? true : false) : true;

            // A value of 0.5 only makes a control look disabled. The controls can still be clicked
            // until the IsHitTestVisible block below runs.
            tblPairs.Opacity = blnUnchecked == true ? 0.5 : 1;
            cboPairs.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblInOut.Opacity = blnUnchecked == true ? 0.5 : 1;
            tblInOutDesc.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkInOut.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblWorkCode.Opacity = blnUnchecked == true ? 0.5 : 1;
            tblWorkCodeDesc.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkWorkCode.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblIgnoreBreak.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkIgnoreBreak.Opacity = blnUnchecked == true ? 0.5 : 1;
            tblIgnoreBreakDesc.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblAutoAddBreak.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkAutoAddBreak.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblBreakPaid.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkBreakPaid.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblBreakTime.Opacity = blnUnchecked == true ? 0.5 : 1;
            txtBreakTime.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblIncludeBreak.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkIncludeBreak.Opacity = blnUnchecked == true ? 0.5 : 1;

            tblExcludeBreak.Opacity = blnUnchecked == true ? 0.5 : 1;
            chkExcludeBreak.Opacity = blnUnchecked == true ? 0.5 : 1;

            chkRounding.Opacity = blnUnchecked == true ? 0.5 : 1;

            // Everything after this line needs the panel to be loaded.
            if (loaded == false) return;

            // The chained assignment sets both IsTabStop and IsHitTestVisible to the same value,
            // so a locked control can be neither tabbed to nor clicked.
            cboPairs.IsTabStop = cboPairs.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkInOut.IsTabStop = chkInOut.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkWorkCode.IsTabStop = chkWorkCode.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkIgnoreBreak.IsTabStop = chkIgnoreBreak.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkAutoAddBreak.IsTabStop = chkAutoAddBreak.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkBreakPaid.IsTabStop = chkBreakPaid.IsHitTestVisible = blnUnchecked == true ? false : true;
            txtBreakTime.IsTabStop = txtBreakTime.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkIncludeBreak.IsTabStop = chkIncludeBreak.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkExcludeBreak.IsTabStop = chkExcludeBreak.IsHitTestVisible = blnUnchecked == true ? false : true;
            txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = blnUnchecked == true ? false : true;
            chkRounding.IsTabStop = chkRounding.IsHitTestVisible = blnUnchecked == true ? false : true;

            // In and Out run opposite to the other columns: they can be edited while locked and
            // are read-only while unlocked.
            grcIn.AllowEditing = blnUnchecked == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            grcOut.AllowEditing = blnUnchecked == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

            if (blnUnchecked == true)
            {
                grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;

                // The values are saved before the fields are cleared below. If the order were
                // reversed, the blanked values would be saved and then restored on unlock.
                strBreakDisplay = txtBreakTime.Text;

                blnBreakPaidDisplay = chkBreakPaid.IsChecked == true;
                blnIncludeBreakDisplay = chkIncludeBreak.IsChecked == true;
                blnExcludeBreakDisplay = chkExcludeBreak.IsChecked == true;
                blnAutoAddDisplay = chkAutoAddBreak.IsChecked == true;

                txtBreakTime.Text = "";

                chkBreakPaid.IsChecked = false;
                chkIncludeBreak.IsChecked = false;
                chkExcludeBreak.IsChecked = false;
                chkAutoAddBreak.IsChecked = false;
            }
            else
            {
                grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;

                // Restores the snapshot taken by the last lock call.
                txtBreakTime.Text = strBreakDisplay;

                chkBreakPaid.IsChecked = blnBreakPaidDisplay;
                chkIncludeBreak.IsChecked = blnIncludeBreakDisplay;
                chkExcludeBreak.IsChecked = blnExcludeBreakDisplay;
                chkAutoAddBreak.IsChecked = blnAutoAddDisplay;

                // cboPairs.EditValue must be non-null here because ToString is called on it. The
                // value "None" makes the Break and Resume columns read-only again.
                if (cboPairs.EditValue.ToString() == "None")
                {
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                }

                // chkWorkCode was set above from strWorkCodeDisplay, so an empty string reaches
                // this branch. It overrides the earlier steps: all four break columns become
                // read-only, and cboPairs is dimmed and blocked even though the panel is unlocked.
                if (chkWorkCode.IsChecked == true)
                {
                    grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                    grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;

                    cboPairs.IsTabStop = cboPairs.IsHitTestVisible = false;
                    tblPairs.Opacity = 0.5;
                    cboPairs.Opacity = 0.5;
                }
            }
        }
    }
}
