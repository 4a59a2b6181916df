/*
 * Lists card numbers found in the transaction and event logs over a chosen date span whose
 * ValidCardNum is not "True", and hands a picked number back to a text box supplied by the caller.
 * The constructor keeps that text box, then FormInitial sets the captions, fills the preset combo
 * and the range pickers, collapses the result area and wires the pickers to the radio buttons. A
 * search takes its dates from the preset or the two pickers and merges both logs into one row per
 * card number. It sorts the rows by clock time and shows them. Double-clicking a row writes its
 * number into the caller's text box and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress.User
{
	public partial class winCardError
	{
		/// <summary>
		/// Handed with cboDate to SelectionDate_Combo in PopulateComboBox.
		/// </summary>
		private List<SelectionDate> lstSelectionDate = new List<SelectionDate>();

		/// <summary>
		/// The constructor replaces this with the caller's text box, and the double-click handler
		/// writes the chosen card number into it. That is how the result reaches the caller without
		/// a return value.
		/// </summary>
		private DevExpress.Xpf.Editors.TextEdit txtCardNo = new DevExpress.Xpf.Editors.TextEdit();

		public winCardError(DevExpress.Xpf.Editors.TextEdit txt)
		{
            InitializeComponent();
			TreeViewHelpers.ControlInvoker.SetEventFormClosing(this);
			this.DataContext = MainWindow.objMainWindow;
			txtCardNo = txt;
			FormInitial();
		}

		private void FormInitial()
		{
			try
			{
				FormInitialMultilangual();
				PopulateComboBox();
				SetShowResult(false);
				btnSearch.IsDefault = true;
				// Removing the handler before adding it keeps one subscription per picker. Both
				// pickers share the handler, so editing either end of the range selects the range
				// radio button.
				datStart.TextBox.EditValueChanged -= new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
				datStart.TextBox.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
				datEnd.TextBox.EditValueChanged -= new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
				datEnd.TextBox.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(datStart_EditValueChanged);
			}
			catch { }
		}

		private void FormInitialMultilangual()
		{
			this.Title = clsFuncs.PopulateMultilangual(@"User.winCardError.Title");
			grpDate.Header = clsFuncs.PopulateMultilangual(@"User.winCardError.GroupBox");
			tblDateSelection.Text = clsFuncs.PopulateMultilangual(@"User.winCardError.DateSelection");
			tblDateRange.Text = clsFuncs.PopulateMultilangual(@"User.winCardError.DateRange");
			grcNo.Header = clsFuncs.PopulateMultilangual(@"User.winCardError.grcNo");
			grcCardNum.Header = clsFuncs.PopulateMultilangual(@"User.winCardError.grcCardNum");
			grcLastClockIn.Header = clsFuncs.PopulateMultilangual(@"User.winCardError.grcLastClockIn");
			grcDoor.Header = clsFuncs.PopulateMultilangual(@"User.winCardError.grcDoor");
			btnSearch.Content = clsFuncs.PopulateMultilangual(@"User.winCardError.Search");
			btnClose.Content = clsFuncs.PopulateMultilangual(@"User.winCardError.Close");
		}

		private void PopulateComboBox()
		{
			try
			{
                TreeViewHelpers.ControlInvoker.SelectionDate_Combo(lstSelectionDate, cboDate);
                datStart.DisplayDate_FirstDayOfMonth();
                datEnd.DisplayDate_LastDayOfMonth();
            }
            catch { }
		}

		private void Search_NotRegisterCardNumber()
		{
			// Both branches below overwrite these values. DateTime_Select does so through its ref
			// parameters.
			DateTime d1 = DateTime.Now;
			DateTime d2 = DateTime.Now;
			try
			{
				if (rdbDateSelection.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(cboDate.EditValue.ToString(), ref d1, ref d2);
				}
				else
				{
					d1 = datStart.DateTime;
					d2 = datEnd.DateTime;
					// Only a reversed range is rejected, and equal start and end dates pass.
					if (d2 < d1)
					{
						MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(@"User.winCardError.MessageTime"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}
				}
				Search_NotRegisterCardNumber(d1, d2);
			}
			catch(Exception ex)
			{
				// Failures end here rather than in the click handler, including the exception from
				// ToString when cboDate has no value.
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, @"User.winCardError.cs", @"Search_NotRegisterCardNumber", ex.ToString());
			}
		}

		private void Search_NotRegisterCardNumber(DateTime d1, DateTime d2)
		{
			DataTable dtb = new DataTable();
			// The stored "No" comes from column i, but CustomColumnDisplayText shows the row
			// position instead.
			dtb.Columns.Add(@"No");
			dtb.Columns.Add(@"CardNo");
			dtb.Columns.Add(@"CallBy");
			dtb.Columns.Add(@"DeviceName");
			// This is the only typed column, which lets the later sort read it with
			// Field<DateTime>.
			dtb.Columns.Add(@"TimeClock", typeof(DateTime));
			DataRow dtr;

			// Fetched before the try so that the finally disposes it after both log loops.
			DataTable dtbDevice = clsSQL.Door_GetDevice();
			try
			{
				using (DataTable dtb1 = clsSQL.User_GetTransactionLog_UnregisterCardNo(d1, d2))
				{
					foreach (DataRow r in dtb1.Rows)
					{
						if (r[@"ValidCardNum"].ToString() == @"True") continue;
						dtr = dtb.NewRow();
						dtr[@"No"] = clsCommon.ToInt(r[@"i"]);
						dtr[@"CardNo"] = r[@"CardNum"].ToString();
						dtr[@"CallBy"] = r[@"CallerName"].ToString();
						// Quotes are doubled so that a serial containing an apostrophe cannot
						// break the Select filter expression.
						DataRow[] dtr1 = dtbDevice.Select(@"Device_Serial_No = '" + r[@"DeviceSerialNo"].ToString().Replace("'", "''") + @"'");
						if(dtr1.Length > 0) dtr[@"DeviceName"] = dtr1[0][@"Device_Name"].ToString();
						else dtr[@"DeviceName"] = "";
						dtr[@"TimeClock"] = clsCommon.ToDateTime(r[@"TimeClock"].ToString());
						// The first row kept for a card number wins, so a card found in both logs
						// keeps its transaction-log row. For example, card 123 seen at 9:00 in
						// transactions and at 8:00 in events keeps the 9:00 row.
						DataRow[] dtr2 = dtb.Select(@"CardNo = '" + r[@"CardNum"].ToString().Replace("'", "''") + @"'");
						if (dtr2.Length == 0) dtb.Rows.Add(dtr);
					}
				}
				using (DataTable dtb1 = clsSQL.User_GetEventLog_UnregisterCardNo(d1, d2))
				{
					foreach (DataRow r in dtb1.Rows)
					{
						if (r[@"ValidCardNum"].ToString() == @"True") continue;
						dtr = dtb.NewRow();
						dtr[@"No"] = clsCommon.ToInt(r[@"i"]);
						dtr[@"CardNo"] = r[@"SoftwareCardNo"].ToString();
						dtr[@"CallBy"] = r[@"SoftwareUserName"].ToString();
						// Event-log rows match the device by serial and channel, with ChannelNo
						// inserted unquoted as a number.
						DataRow[] dtr1 = dtbDevice.Select(@"Device_Serial_No = '" + r[@"DeviceSerialNo"].ToString().Replace("'", "''") + @"' AND  Channle_No = " + r[@"ChannelNo"].ToString() + @"");
						if (dtr1.Length > 0) dtr[@"DeviceName"] = dtr1[0][@"Device_Name"].ToString();
						else dtr[@"DeviceName"] = "";
						dtr[@"TimeClock"] = clsCommon.ToDateTime(r[@"DateTime"].ToString());
						DataRow[] dtr2 = dtb.Select(@"CardNo = '" + r[@"SoftwareCardNo"].ToString().Replace("'", "''") + @"'");
						if (dtr2.Length == 0) dtb.Rows.Add(dtr);
					}
				}
			}
			finally
			{
				if (dtbDevice != null) dtbDevice.Dispose();
			}

			if (dtb.Rows.Count == 0)
			{
				MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(@"User.winCardError.MessageNoData"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
				tblResult.Text = 0.ToString() + clsFuncs.PopulateMultilangual(@"User.winCardError.TitleResult");
				SetShowResult(false);
			}
			else
			{
				// CopyToDataTable throws on an empty sequence, which is why this runs only in the
				// branch that has rows. The sort is ascending by time.
				var query = from r in dtb.AsEnumerable() orderby r.Field<DateTime>(@"TimeClock") select r;
				gridControl1.ItemsSource = query.CopyToDataTable();
				tblResult.Text = dtb.Rows.Count.ToString() + @" " + clsFuncs.PopulateMultilangual(@"User.winCardError.ToCountResult");
				SetShowResult(true);
			}
		}

		/// <summary>
		/// When true, the window becomes 460 high with a 290-pixel result row. When false, it
		/// becomes 180 high with a 1-pixel row that hides the grid. The window is recentred after
		/// each height change.
		/// </summary>
		private void SetShowResult(bool a)
		{
			try
			{
				if (a)
				{
					this.Height = 460;
					SetFormCentre();
					gRowResult.Height = new GridLength(290, GridUnitType.Pixel);
				}
				else
				{
					this.Height = 180;
					SetFormCentre();
					gRowResult.Height = new GridLength(1, GridUnitType.Pixel);
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, @"User.winCardError.cs", @"SetShowResult", ex.ToString());
			}
		}

		private void SetFormCentre()
		{
			// Centres on the primary screen. For example, a screen 1920 wide and a window 600 wide
			// give Left = 960 - 300 = 660.
			double w = System.Windows.SystemParameters.PrimaryScreenWidth;
			double h = System.Windows.SystemParameters.PrimaryScreenHeight;
			double fw = this.Width;
			double fh = this.Height;
			this.Left = (w / 2) - (fw / 2);
			this.Top = (h / 2) - (fh / 2);
		}

		private void btnSearch_Click(object sender, RoutedEventArgs e)
		{
			// No search runs when IsServerConfigurationChange returns true.
			if (MainWindow.IsServerConfigurationChange()) return;
			try
			{
				Search_NotRegisterCardNumber();
			}
			catch { }
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void gridControl1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			int rowindex = gridControl1.View.GetRowHandleByMouseEventArgs(e);
			// A negative handle is not a data row, so a double-click on a header or an empty area
			// does nothing.
			if (rowindex < 0) return;
			string s = string.Empty;
			try
			{
				s = gridControl1.GetFocusedRowCellValue(@"CardNo").ToString();
				// The number is trimmed before it goes back to the caller.
				txtCardNo.Text = s.Trim();
				this.Close();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, @"User.winCardError.cs", @"gridControl1_MouseDoubleClick", ex.ToString());
			}
		}

		private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
		{
			// Numbering follows the grid's current row order from 1, so handle 0 shows "1".
			if (e.Column.FieldName == @"No") e.DisplayText = (e.RowHandle + 1).ToString();
		}

		private void cboDate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			// Picking a preset selects its radio button so that the next search uses the combo.
			rdbDateSelection.IsChecked = true;
		}

		private void datStart_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			rdbDateRange.IsChecked = true;
		}
	}
}
