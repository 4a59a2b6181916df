/*
 * Switches a daily schedule panel between read-only and edit mode. The parameterless
 * EnabledController flips the private _IsEditState flag, mirrors it into
 * SystemSettings.IsEditState and calls the bool overload, which locks or unlocks every grid
 * column, text box, combo and check box on the panel. It also swaps the Edit button for Apply and
 * Cancel. A few check boxes unlock only when a related control allows it, so they can stay locked
 * even in edit mode. EnabledReplaceLatestClocking separately clears and disables the six
 * per-clocking check boxes through IsEnabled.
 */
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Ingress.Resources;
namespace Ingress.Attendance
{
	public partial class pnlScheduleDaily
	{
		/// <summary>
		/// Applies one edit state to the whole panel: true makes every listed column and control
		/// editable, false makes them read-only. Most controls are locked through IsHitTestVisible
		/// and IsTabStop rather than IsEnabled, so they ignore mouse clicks and are skipped by Tab
		/// while keeping their normal look.
		/// </summary>
		protected void EnabledController(bool isEnabled)
		{
			try
			{
				if (isEnabled == true)
				{

					// Grid columns are locked through AllowEditing on the column, so cell editors
					// in these six columns open only while this is True.
					this.grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
					this.grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
					this.grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
					this.grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
					this.grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
					this.grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;

				}
				else
				{
					this.grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
					this.grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
					this.grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
					this.grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
					this.grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
					this.grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
				}

				// The chained assignment stores isEnabled into IsTabStop first and then copies
				// that same value into IsHitTestVisible, so both properties always match.
				txtRoundIn.IsHitTestVisible = txtRoundIn.IsTabStop = isEnabled;
				txtRoundBreak.IsHitTestVisible = txtRoundBreak.IsTabStop = isEnabled;
				txtRoundResume.IsHitTestVisible = txtRoundResume.IsTabStop = isEnabled;
				txtRoundOut.IsHitTestVisible = txtRoundOut.IsTabStop = isEnabled;
				txtRoundOT.IsHitTestVisible = txtRoundOT.IsTabStop = isEnabled;
				txtRoundDone.IsHitTestVisible = txtRoundDone.IsTabStop = isEnabled;

				cboRoundIn.IsHitTestVisible = cboRoundIn.IsTabStop = isEnabled;
				cboRoundBreak.IsHitTestVisible = cboRoundBreak.IsTabStop = isEnabled;
				cboRoundResume.IsHitTestVisible = cboRoundResume.IsTabStop = isEnabled;
				cboRoundOut.IsHitTestVisible = cboRoundOut.IsTabStop = isEnabled;
				cboRoundOT.IsHitTestVisible = cboRoundOT.IsTabStop = isEnabled;
				cboRoundDone.IsHitTestVisible = cboRoundDone.IsTabStop = isEnabled;

				txtGraceIn.IsHitTestVisible = txtGraceIn.IsTabStop = isEnabled;
				txtGraceBreak.IsHitTestVisible = txtGraceBreak.IsTabStop = isEnabled;
				txtGraceResume.IsHitTestVisible = txtGraceResume.IsTabStop = isEnabled;
				txtGraceOut.IsHitTestVisible = txtGraceOut.IsTabStop = isEnabled;
				txtGraceOT.IsHitTestVisible = txtGraceOT.IsTabStop = isEnabled;
				txtGraceDone.IsHitTestVisible = txtGraceDone.IsTabStop = isEnabled;
				txtFlexiBreak.IsHitTestVisible = txtFlexiBreak.IsTabStop = isEnabled;
				chkExcludeBreak.IsHitTestVisible = chkExcludeBreak.IsTabStop = isEnabled;
				txtFlexiOTBreak.IsHitTestVisible = txtFlexiOTBreak.IsTabStop = isEnabled;
				chkExcludeOTBreak.IsHitTestVisible = chkExcludeOTBreak.IsTabStop = isEnabled;

				// The range columns use a ternary that turns the bool into DefaultBoolean, which
				// has the same effect as the if/else block used for the first six columns.
				grcInRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
				grcBreakRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
				grcResumeRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
				grcOutRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
				grcOTRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
				grcDoneRange.AllowEditing = isEnabled == true ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

				chkIn.IsHitTestVisible = chkIn.IsTabStop = isEnabled;
				chkBreak.IsHitTestVisible = chkBreak.IsTabStop = isEnabled;
				chkResume.IsHitTestVisible = chkResume.IsTabStop = isEnabled;
				chkOut.IsHitTestVisible = chkOut.IsTabStop = isEnabled;
				chkOT.IsHitTestVisible = chkOT.IsTabStop = isEnabled;
				chkDone.IsHitTestVisible = chkDone.IsTabStop = isEnabled;
				txtRotationalQualifyMin.IsHitTestVisible = txtRotationalQualifyMin.IsTabStop = isEnabled;
				cboDeviceIn.IsHitTestVisible = cboDeviceIn.IsTabStop = isEnabled;
				cboDeviceBreak.IsHitTestVisible = cboDeviceBreak.IsTabStop = isEnabled;
				cboDeviceResume.IsHitTestVisible = cboDeviceResume.IsTabStop = isEnabled;
				cboDeviceOut.IsHitTestVisible = cboDeviceOut.IsTabStop = isEnabled;
				cboDeviceOT.IsHitTestVisible = cboDeviceOT.IsTabStop = isEnabled;
				cboDeviceDone.IsHitTestVisible = cboDeviceDone.IsTabStop = isEnabled;

				// Each IO check box unlocks only when its device combo's ReturnValue text equals
				// the translated clocking name from PopulateMultilangual, so the match follows the
				// current UI language. For example, with isEnabled true and cboDeviceIn returning
				// the translated "Clock In", chkIOIn becomes clickable; any other selection leaves
				// it locked even in edit mode.
				chkIOIn.IsHitTestVisible = chkIOIn.IsTabStop = cboDeviceIn.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock In") ? isEnabled : false;
				chkIOBreak.IsHitTestVisible = chkIOBreak.IsTabStop = cboDeviceBreak.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock Break") ? isEnabled : false;
				chkIOResume.IsHitTestVisible = chkIOResume.IsTabStop = cboDeviceResume.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock Resume") ? isEnabled : false;
				chkIOOut.IsHitTestVisible = chkIOOut.IsTabStop = cboDeviceOut.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock Out") ? isEnabled : false;
				chkIOOT.IsHitTestVisible = chkIOOT.IsTabStop = cboDeviceOT.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock OT") ? isEnabled : false;
				chkIODone.IsHitTestVisible = chkIODone.IsTabStop = cboDeviceDone.ReturnValue.ToString() == clsFuncs.PopulateMultilangual("Clock Done") ? isEnabled : false;

				rdbOT.IsHitTestVisible = rdbOT.IsTabStop = isEnabled;
				rdbWork.IsHitTestVisible = rdbWork.IsTabStop = isEnabled;
				txtLateInDeduct.IsHitTestVisible = txtLateInDeduct.IsTabStop = isEnabled;
				txtLateInExceed.IsHitTestVisible = txtLateInExceed.IsTabStop = isEnabled;
				txtLateInHour.IsHitTestVisible = txtLateInHour.IsTabStop = isEnabled;
				cboLeaveLateIn.IsHitTestVisible = cboLeaveLateIn.IsTabStop = isEnabled;
				txtEarlyOutDeduct.IsHitTestVisible = txtEarlyOutDeduct.IsTabStop = isEnabled;
				txtEarlyOutExceed.IsHitTestVisible = txtEarlyOutExceed.IsTabStop = isEnabled;
				txtEarlyOutHour.IsHitTestVisible = txtEarlyOutHour.IsTabStop = isEnabled;
				cboLeaveEarlyOut.IsHitTestVisible = cboLeaveEarlyOut.IsTabStop = isEnabled;
				txtRoundWork.IsHitTestVisible = txtRoundWork.IsTabStop = isEnabled;
				txtRoundOvertime.IsHitTestVisible = txtRoundOvertime.IsTabStop = isEnabled;
				txtRoundShort.IsHitTestVisible = txtRoundShort.IsTabStop = isEnabled;
				cboRoundWork.IsHitTestVisible = cboRoundWork.IsTabStop = isEnabled;
				cboRoundOvertime.IsHitTestVisible = cboRoundOvertime.IsTabStop = isEnabled;
				cboRoundShort.IsHitTestVisible = cboRoundShort.IsTabStop = isEnabled;
				txtFirstRoundFrom.IsHitTestVisible = txtFirstRoundFrom.IsTabStop = isEnabled;
				txtFirstRoundTo.IsHitTestVisible = txtFirstRoundTo.IsTabStop = isEnabled;
				txtLastRoundFrom.IsHitTestVisible = txtLastRoundFrom.IsTabStop = isEnabled;
				txtLastRoundTo.IsHitTestVisible = txtLastRoundTo.IsTabStop = isEnabled;
				txtFirstRound.IsHitTestVisible = txtFirstRound.IsTabStop = isEnabled;
				txtLastRound.IsHitTestVisible = txtLastRound.IsTabStop = isEnabled;
				btnFirstRecommend.IsHitTestVisible = btnFirstRecommend.IsTabStop = isEnabled;
				btnLastRecommend.IsHitTestVisible = btnLastRecommend.IsTabStop = isEnabled;

				// chkAutoAddBreak itself follows isEnabled, but the two dependent boxes below read
				// its current IsChecked value at the moment this runs.
				chkDeductLunchHalfDay.IsHitTestVisible = chkDeductLunchHalfDay.IsTabStop = isEnabled;
				chkAutoAddBreak.IsHitTestVisible = chkAutoAddBreak.IsTabStop = isEnabled;
				// This box unlocks only when chkAutoAddBreak.IsChecked is exactly true; false or
				// null (indeterminate) keeps it locked even when isEnabled is true. The state is
				// set only when this method runs, so later clicks on chkAutoAddBreak do not change
				// it here.
				chkDeductBreakAuto.IsHitTestVisible = chkDeductBreakAuto.IsTabStop = chkAutoAddBreak.IsChecked == true ? isEnabled : false;
				chkDeductBreak.IsHitTestVisible = chkDeductBreak.IsTabStop = isEnabled;
				chkIncludeBreak.IsHitTestVisible = chkIncludeBreak.IsTabStop = chkAutoAddBreak.IsChecked == true ? isEnabled : false;

				txtNoofHours.IsHitTestVisible = txtNoofHours.IsTabStop = isEnabled;
				txtOvertimeExceed.IsHitTestVisible = txtOvertimeExceed.IsTabStop = isEnabled;
				txtMinOT.IsHitTestVisible = txtMinOT.IsTabStop = isEnabled;
				txtMaxOT.IsHitTestVisible = txtMaxOT.IsTabStop = isEnabled;
				txtDiffOT_Start.IsHitTestVisible = txtDiffOT_Start.IsTabStop = isEnabled;
				txtDiffOT_End.IsHitTestVisible = txtDiffOT_End.IsTabStop = isEnabled;
				chkInTime.IsHitTestVisible = chkInTime.IsTabStop = isEnabled;
				txtEarlyTimeExceed.IsHitTestVisible = txtEarlyTimeExceed.IsTabStop = isEnabled;
				chkDeductShort.IsHitTestVisible = chkDeductShort.IsTabStop = isEnabled;
				txtAddOT.IsHitTestVisible = txtAddOT.IsTabStop = isEnabled;
				txtAddOTExceed.IsHitTestVisible = txtAddOTExceed.IsTabStop = isEnabled;
				chkDoubleTime.IsHitTestVisible = chkDoubleTime.IsTabStop = isEnabled;
				chkDoubleTime_O.IsHitTestVisible = chkDoubleTime_O.IsTabStop = isEnabled;
				chkDoubleTime_H.IsHitTestVisible = chkDoubleTime_H.IsTabStop = isEnabled;
				chkDoubleIgnore.IsHitTestVisible = chkDoubleIgnore.IsTabStop = isEnabled;
				chkDoubleIgnore_O.IsHitTestVisible = chkDoubleIgnore_O.IsTabStop = isEnabled;
				chkDoubleIgnore_H.IsHitTestVisible = chkDoubleIgnore_H.IsTabStop = isEnabled;


				// These four fields use IsEnabled instead of the hit-test pair, so unlike the
				// other controls they show the framework's disabled styling when locked.
				txtName.IsEnabled = isEnabled;
				txtDesc.IsEnabled = isEnabled;
				txtWork.IsEnabled = isEnabled;
				txtScheduleID.IsEnabled = isEnabled;

				// Edit is shown only in read-only mode, and Apply and Cancel only in edit mode.
				// Hidden keeps each button's layout space, so the panel layout does not shift when
				// the buttons swap.
				if (isEnabled == true)
				{
					this.btnEdit.Visibility = System.Windows.Visibility.Hidden;
					this.btnApply.Visibility = System.Windows.Visibility.Visible;
					this.btnCancel.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					this.btnEdit.Visibility = System.Windows.Visibility.Visible;
					this.btnApply.Visibility = System.Windows.Visibility.Hidden;
					this.btnCancel.Visibility = System.Windows.Visibility.Hidden;
				}
			}
			catch { }
		}

		/// <summary>
		/// When isEnabled is false, each of the six check boxes is first set to unchecked and then
		/// disabled, so a disabled box never keeps a ticked value. When isEnabled is true, the
		/// current ticks are kept and the boxes are only re-enabled.
		/// </summary>
		protected void EnabledReplaceLatestClocking(bool isEnabled)
		{

			// Assigning IsChecked back to itself when enabling leaves the box as it was, so only
			// the disable path changes a value.
			chkIn.IsChecked = isEnabled == true ? chkIn.IsChecked : false;
			chkBreak.IsChecked = isEnabled == true ? chkBreak.IsChecked : false;
			chkResume.IsChecked = isEnabled == true ? chkResume.IsChecked : false;
			chkOut.IsChecked = isEnabled == true ? chkOut.IsChecked : false;
			chkOT.IsChecked = isEnabled == true ? chkOT.IsChecked : false;
			chkDone.IsChecked = isEnabled == true ? chkDone.IsChecked : false;

			// These boxes also get IsHitTestVisible and IsTabStop from the bool EnabledController.
			// Both sets of properties apply at once, so a box responds to input only when both
			// allow it.
			this.chkIn.IsEnabled = isEnabled;
			this.chkBreak.IsEnabled = isEnabled;
			this.chkResume.IsEnabled = isEnabled;
			this.chkOut.IsEnabled = isEnabled;
			this.chkOT.IsEnabled = isEnabled;
			this.chkDone.IsEnabled = isEnabled;

		}
		/// <summary>
		/// Toggles between edit and read-only mode, so each call reverses the previous one. The
		/// controls are switched first, then _IsEditState is updated and its value is copied into
		/// SystemSettings.IsEditState so that code outside this panel sees the same state.
		/// </summary>
		public void EnabledController()
		{
			if (_IsEditState == true)
			{
				// Leaving edit mode locks the controls, then clears both flags.
				EnabledController(false);
				_IsEditState = false;
				SystemSettings.IsEditState = false;
			}
			else
			{
				// Entering edit mode unlocks the controls, then sets both flags.
				EnabledController(true);
				_IsEditState = true;
				SystemSettings.IsEditState = true;
			}

		}
	}
}
