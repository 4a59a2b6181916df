/*
 * Event handlers and display helpers for a device settings panel. The two date-preset combos each
 * fill a from/to date pair through Function.GetDateSelection, raising a flag while they write. The
 * check boxes and combos show, hide, enable or disable the inputs that depend on them. One button
 * sends a turn-off-alarm command built from the connection fields on the form, and another clears
 * the stored last-download marker. The Get…Desc methods turn stored code strings into display
 * labels, with a fallback label for any unknown code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Device
{
	public partial class pnlDevice : UserControl
	{
		private void txtDateFrom_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// Editing the from date triggers LoadSelectedDateComboBox directly; when ShowDateRange
			// writes this box, isFillingDateRange is already raised for it to check.
			LoadSelectedDateComboBox();
		}

		private void txtDateFrom_OP_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void txtDateFrom_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void cboDate_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// Picking a preset in one combo resets the other combo to index 0. Index 0 is the
			// entry both ShowDateRange methods skip, so the other pair keeps its dates.
			cboDate_OP.SelectedIndex = 0;
		}

		private void cboDate_OP_EditValueChanged_1(object sender, EditValueChangedEventArgs e)
		{
			cboDate.SelectedIndex = 0;
		}

		/// <summary>
		/// Raises isFillingDateRange for the duration of the fill so other handlers can tell the date
		/// boxes are being set from the preset rather than typed; it is cleared again at the end.
		/// </summary>
		private void ShowDateRange(object sender, EditValueChangedEventArgs e)
		{
			isFillingDateRange = true;
			// Both ends default to now, so a selected text that matches no case below puts today's
			// date in both boxes.
			System.DateTime d = System.DateTime.Now;
			System.DateTime d2 = System.DateTime.Now;
			DayOfWeek firstDayOfWeek = SystemSettings.FirstDayOfWeek;
			// At index 0 neither date box is touched, but the flag is still raised and lowered.
			if (cboDate.SelectedIndex != 0)
			{
				// Presets are matched on the text of EditValue, not on the index, so each case
				// label must equal the combo item text exactly. An item whose text matches no case
				// falls through with the now/now defaults.
				string text = ((object)cboDate.EditValue).ToString();
				string text2 = text;
				switch (text2)
				{
				case "آخر مهلت مجاز":
					Function.GetDateSelection(AppLib.Data.DateSelection.LastOverworkDeadline, ref d, ref d2);
					break;
				case "سال مالی قبل":
					Function.GetDateSelection(AppLib.Data.DateSelection.PreviousFinancialYear, ref d, ref d2);
					break;
				case "ماه جاری":
					Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref d, ref d2);
					break;
				case "امروز":
					Function.GetDateSelection(AppLib.Data.DateSelection.Today, ref d, ref d2);
					break;
				case "دیروز":
					Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref d, ref d2);
					break;
				case "ماه قبل":
					d = System.DateTime.Now;
					d2 = System.DateTime.Now;
					break;
				case "هفته جاری":
					Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref d, ref d2);
					break;
				case "هفته قبل":
					Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref d, ref d2);
					break;
				}
				// Dates are written only after the switch, so every matched case goes through
				// these two calls.
				txtDateFrom.DisplayDate(d);
				txtDateTo.DisplayDate(d2);
			}
			isFillingDateRange = false;
		}

		/// <summary>
		/// Same preset handling for the second date pair, guarded by isFillingDateRangeOP instead.
		/// </summary>
		private void ShowDateRange_OP(object sender, EditValueChangedEventArgs e)
		{
			isFillingDateRangeOP = true;
			System.DateTime d = System.DateTime.Now;
			System.DateTime d2 = System.DateTime.Now;
			DayOfWeek firstDayOfWeek = SystemSettings.FirstDayOfWeek;
			if (cboDate_OP.SelectedIndex != 0)
			{
				// Text matching works the same way as in ShowDateRange, against the items of
				// cboDate_OP.
				string text = ((object)cboDate_OP.EditValue).ToString();
				string text2 = text;
				switch (text2)
				{
				case "آخر مهلت مجاز":
					Function.GetDateSelection(AppLib.Data.DateSelection.LastOverworkDeadline, ref d, ref d2);
					break;
				case "سال مالی قبل":
					Function.GetDateSelection(AppLib.Data.DateSelection.PreviousFinancialYear, ref d, ref d2);
					break;
				case "ماه جاری":
					Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref d, ref d2);
					break;
				case "امروز":
					Function.GetDateSelection(AppLib.Data.DateSelection.Today, ref d, ref d2);
					break;
				case "دیروز":
					Function.GetDateSelection(AppLib.Data.DateSelection.Yesterday, ref d, ref d2);
					break;
				case "ماه قبل":
					d = System.DateTime.Now;
					d2 = System.DateTime.Now;
					break;
				case "هفته جاری":
					Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref d, ref d2);
					break;
				case "هفته قبل":
					Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref d, ref d2);
					break;
				}
				txtDateFrom_OP.DisplayDate(d);
				txtDateTo_OP.DisplayDate(d2);
			}
			isFillingDateRangeOP = false;
		}

		public int CurrentTab
		{
			get
			{
				// Read-only view of intTabIndex; it is assigned elsewhere in the class.
				return intTabIndex;
			}
		}

		private void cboCommMode_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			// Index 0 shows the TCP group and index 1 the serial group. Any other mode, such as 2
			// to 5 in GetCommunicationModeDesc, hides both groups.
			if (cboCommMode.SelectedIndex == 0)
			{
				gbTcp.Visibility = Visibility.Visible;
				gbSerialsetting.Visibility = Visibility.Collapsed;
			}
			else if (cboCommMode.SelectedIndex == 1)
			{
				gbSerialsetting.Visibility = Visibility.Visible;
				gbTcp.Visibility = Visibility.Collapsed;
			}
			else
			{
				gbTcp.Visibility = Visibility.Collapsed;
				gbSerialsetting.Visibility = Visibility.Collapsed;
			}
		}

		private void chkChangeCommKey_Click(object sender, RoutedEventArgs e)
		{
			// Checked shows the new-key box and disables the current key box. Unchecked or
			// indeterminate hides the new-key box and enables the current key box again.
			if (chkChangeCommKey.IsChecked.GetValueOrDefault() == true & ((bool?)chkChangeCommKey.IsChecked).HasValue)
			{
				txtNewCommkey.Visibility = Visibility.Visible;
				txtCommkey.IsEnabled = false;
			}
			else
			{
				txtNewCommkey.Visibility = Visibility.Collapsed;
				txtCommkey.IsEnabled = true;
			}
		}

		private void chkChangeIPAdd_Click(object sender, RoutedEventArgs e)
		{
			// Same pattern for the IP address: checked shows the replacement-address box and
			// disables the current address box.
			if (chkChangeIPAdd.IsChecked.GetValueOrDefault() == true & ((bool?)chkChangeIPAdd.IsChecked).HasValue)
			{
				txtChangeIPAdd.Visibility = Visibility.Visible;
				txtTcpIpAddress.IsEnabled = false;
			}
			else
			{
				txtChangeIPAdd.Visibility = Visibility.Collapsed;
				txtTcpIpAddress.IsEnabled = true;
			}
		}

		private void chkPortForwarding_Click(object sender, RoutedEventArgs e)
		{
			// The port box can be edited only while port forwarding is checked.
			// btnTurnOffAlarm_Click reads the same check state as isPortForwardWork.
			if (chkPortForwarding.IsChecked.GetValueOrDefault() == true & ((bool?)chkPortForwarding.IsChecked).HasValue)
			{
				txtTcpPort.IsEnabled = true;
			}
			else
			{
				txtTcpPort.IsEnabled = false;
			}
		}

		private void btnTurnOffAlarm_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Answering No skips the command entirely; the cursor is still set back to the
				// arrow at the end.
				if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("آیا مطمئن هستید که این عملیات صورت بگیرد؟"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					base.Cursor = Cursors.Wait;
					// The machine number comes from the selected serial port name. A null
					// selection in cboPort or cboBaudrate throws here or below and reaches the
					// catch.
					int dwMachineNumber = clsFuncs.GetDeviceComPortBySerialPort(cboPort.SelectedItem.ToString());
					int communicationMode = clsCommon.ToInt(cboCommMode.EditValue);
					bool isPortForwardWork = chkPortForwarding.IsChecked.GetValueOrDefault() == true & ((bool?)chkPortForwarding.IsChecked).HasValue;
					// TCP and serial values are all sent together with the communication mode. The
					// address text is trimmed and resolved through GetIPAddressByIPAddressURL, and
					// each numeric box is converted with clsCommon.ToInt.
					bool succeeded = clsCommon.ZkemTurnOffAlarm_H2i(clsFuncs.GetIPAddressByIPAddressURL(txtTcpIpAddress.Text.Trim()), clsCommon.ToInt(txtTcpPort.Text.Trim()), dwMachineNumber, clsCommon.ToInt(txtMachine.Text.Trim()), clsCommon.ToInt(cboBaudrate.SelectedItem.ToString()), clsCommon.ToInt(txtCommkey.Text.Trim()), communicationMode, isPortForwardWork);
					// Success and failure each show their own message.
					if (succeeded)
					{
						MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("تنظیمات اطلاعات دستگاه با موفقیت ذخیره گردید."), MessageBoxImage.Asterisk);
					}
					else
					{
						MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("مشکل در ذخیره سازی تنظیمات دستگاه است."), MessageBoxImage.Asterisk);
					}
				}
			}
			catch
			{
				// Any exception gets the same message as a false result, so the two cases look
				// identical to the user.
				MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("مشکل در ذخیره سازی تنظیمات دستگاه است."), MessageBoxImage.Asterisk);
			}
			// Runs after the success, failure and exception paths alike, so the wait cursor is
			// always cleared.
			base.Cursor = Cursors.Arrow;
		}

		private void chkPowerOn_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (chkPowerOn.IsChecked.GetValueOrDefault() == true & ((bool?)chkPowerOn.IsChecked).HasValue)
				{
					txtPowerOn.Visibility = Visibility.Visible;
				}
				else
				{
					txtPowerOn.Visibility = Visibility.Collapsed;
				}
			}
			catch
			{
			}
		}

		private void chkPowerOff_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (chkPowerOff.IsChecked.GetValueOrDefault() == true & ((bool?)chkPowerOff.IsChecked).HasValue)
				{
					txtPowerOff.Visibility = Visibility.Visible;
				}
				else
				{
					txtPowerOff.Visibility = Visibility.Collapsed;
				}
			}
			catch
			{
			}
		}

		private void btnWiegandInputHelp_Click(object sender, RoutedEventArgs e)
		{
			(new wWiegandInputHelp()).Show();
		}

		private void cboInputFormat_SelectedIndexChanged(object sender, RoutedEventArgs e)
		{
			try
			{
				// Only input-format index 4 makes the custom Wiegand format box editable; every
				// other index disables it.
				if (cboInputFormat.SelectedIndex == 4)
				{
					txtWiegandInputFormat.IsEnabled = true;
				}
				else
				{
					txtWiegandInputFormat.IsEnabled = false;
				}
			}
			catch
			{
			}
		}

		private void grid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// Only the ID column is sorted here. Other columns leave Handled false and keep the
			// grid's default sort.
			if (e.Column.FieldName == "ID")
			{
				e.Handled = true;
				string value = ((object)e.Value1).ToString();
				string value2 = ((object)e.Value2).ToString();
				// A shorter string sorts first, and strings of equal length are compared as text,
				// so digit-only IDs sort by number. Example: "9" against "10" gives -1 by length,
				// placing 9 first, while "12" against "09" is settled by the text comparison.
				if (value.Length > value2.Length)
				{
					e.Result = 1;
				}
				else if (value.Length == value2.Length)
				{
					e.Result = Comparer.Default.Compare(value, value2);
				}
				else
				{
					e.Result = -1;
				}
			}
		}

		/// <summary>
		/// Clears the stored last-download marker for the device in row 0 of dtDeviceInfo, then
		/// blanks the two fields that showed it. Any failure, including an empty table, is
		/// swallowed with no message.
		/// </summary>
		private void btnResetLastDownload_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Only row 0 of dtDeviceInfo is used, with its DeviceCode trimmed. A false result
				// leaves both fields unchanged and shows nothing.
				if (clsSQL.AuditData_ResetLastDownload(dtDeviceInfo.Rows[0]["DeviceCode"].ToString().Trim()))
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Reset انجام شد. اطلاعات Download آخر پاک شدند."), MessageBoxImage.Asterisk);
					txtLastUserID.Text = "";
					txtLastChecktime.Text = "";
				}
			}
			catch
			{
			}
		}

		protected string GetCommunicationModeDesc(string index)
		{
			// The code is converted with clsCommon.ToInt before matching. Codes other than 1 to 5
			// return the same label as 0. Only the labels for 2 and 3 go through
			// PopulateMultilangual; the label for 5 is returned as a fixed string.
			switch (clsCommon.ToInt(index))
			{
			case 0:
				return VUP15sOQaqr;
			case 1:
				return Qjj15dBwwPT;
			case 2:
				return clsFuncs.PopulateMultilangual("دسترسی به فایل متن مشخص شده");
			case 3:
				return clsFuncs.PopulateMultilangual("دسترسی به پایگاه داده");
			case 4:
				return i1O15yVfy8g + " COM";
			case 5:
				return "مودم";
			default:
				return VUP15sOQaqr;
			}
		}

		protected string GetWiegandOutputFormatDesc(string index)
		{
			// Raw string comparison, so a code with spaces or leading zeros falls to the default,
			// which is also the label for "50".
			switch (index)
			{
			case "50":
				return d7h15SYIBcf;
			case "34":
				return KIj15AXjJfY;
			case "36":
				return Of015MQuDtt;
			case "37":
				return jq015qWOMPP;
			default:
				return d7h15SYIBcf;
			}
		}

		protected string GetWiegandOutputDesc(string index)
		{
			// Only "0" gives strOn; every other value, including empty, gives strOff.
			if (index == "0")
			{
				return strOn;
			}
			return strOff;
		}

		protected string GetYesNoDesc(string index)
		{
			// Only "1" counts as yes; anything else is shown as no.
			if (index == "1")
			{
				return clsLanguage.YesNo_Yes;
			}
			return clsLanguage.YesNo_No;
		}

		protected string GetFPAlgvrDesc(string index)
		{
			// "0" is shown as 10.0 and any other value as 9.0.
			if (index == "0")
			{
				return "10.0";
			}
			return "9.0";
		}

		protected string GetFaceAlgvrDesc(string index)
		{
			// "0" is the standard algorithm label; every other value shows the legacy one.
			if (index == "0")
			{
				return "Standard (Face ID 3.0)";
			}
			return "Legacy (Face ID 2.0)";
		}

		protected string GetIdleActionDesc(string index)
		{
			// "0" maps to sleep; any other value maps to shutdown.
			if (index == "0")
			{
				return strSleepDevice;
			}
			return strShutdownDevice;
		}

		/// <summary>
		/// Codes "1" to "4" have their own labels; all others share strNone, the same fallback
		/// used by the master-state lookup.
		/// </summary>
		protected string GetAntipassbackModeDesc(string index)
		{
			switch (index)
			{
			case "1":
				return strOnlyOneDoor;
			case "2":
				return strOnlyTwoDoors;
			case "3":
				return strBoth;
			case "4":
				return Gl51I0Cocoq;
			default:
				return strNone;
			}
		}

		protected string GetAntipassMasterStateDesc(string index)
		{
			// "0" and "1" have their own labels, and any other code gets strNone.
			switch (index)
			{
			case "0":
				return strConsole;
			case "1":
				return strCardMaster;
			default:
				return strNone;
			}
		}
	}
}
