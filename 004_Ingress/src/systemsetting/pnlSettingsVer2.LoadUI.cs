/*
 * Fills the system settings panel from the stored settings each time LoadUI runs. It first
 * resolves the day-type colour indexes, and it rebuilds the language-dependent dropdowns only when
 * the cached language code has changed. It then reads each named setting from the table returned
 * by clsFuncs.GetAllSystemSettings into fields and controls, the day-type wages from a second
 * table, and the watermark and logo from the company info table. Visibility rules then hide parts
 * of the panel by database type, software type, user ID and ADMS credentials. isLoading spans the
 * whole load, and the edit state and button privileges are applied after every call, even one that
 * threw partway.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using Microsoft.VisualBasic;
using IngressLib = AppLib.IngressLib;
using Microsoft.Win32;

namespace Ingress.systemsetting
{
	public partial class pnlSettingsVer2 : UserControl, IComponentConnector
	{

		/// <summary>
		/// NoInlining keeps LoadUI as its own compiled method, so it always appears as its own
		/// frame in stack traces.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void LoadUI()
		{
			// Reset so that a difference found on an earlier call does not carry into this one; it
			// turns true below only when a stored format differs from the cached SystemSettings.
			boolChange = false;
			// Stays at the enum default unless the stored time pattern matches one of the two
			// patterns tested below.
			DateTimeFormat_TimeFormat bTimeFormat = default;


			// Set before any control is touched and cleared only as the last step, so it covers
			// every selection change this method makes.
			isLoading = true;

			// Any exception ends the rest of this block, and the empty catch drops it. Execution
			// then continues at the edit-state step, so controls after the failing point keep what
			// they held before. For example, a setting name with no row makes row[0] throw
			// IndexOutOfRangeException.
			try
			{
				// These indexes are computed here but applied to the colour combos only after
				// LoadDropdownDayTypeColor has refilled them.
				intColorWorkingID = GetDayTypeColorID(MainWindow.gColorWorkday);
				intColorRestingID = GetDayTypeColorID(MainWindow.gColorRestday);
				intColorHolidayID = GetDayTypeColorID(MainWindow.gColorHoliday);
				intColorOffdayID = GetDayTypeColorID(MainWindow.gColorOffday);
				intColorLeaveTypeID = GetDayTypeColorID(MainWindow.gColorLeaveType);

				// m_LangCode holds the language the dropdowns were last built for. The translated
				// texts and dropdowns are rebuilt only when it differs; otherwise only the display
				// language is refreshed.
				if (m_LangCode != SystemSettings.LanguageCode)
				{
					PopulateMultilangual();
					LoadMultiLangualDropdown();

					ControlHelper.SetDevExpDropdownValue(ref cboLanguage, SystemSettings.LanguageCode);
					ControlHelper.SetDevExpDropdownValue(ref cboVMSLanguage, SystemSettings.LanguageCode);

					// Recorded after the dropdowns are rebuilt, so the next call with the same
					// language takes the cheaper else branch.
					m_LangCode = SystemSettings.LanguageCode;

					LoadDropdownColor();
					LoadDropdownInterval();
				}
				else
				{
					SetLanguageDisplay();
				}

				// Refilled on every call, whichever language branch ran.
				LoadDropdownDayTypeColor();

				// One-shot flag: the payroll list is reloaded once, then the flag is cleared, so
				// later loads skip this until something sets it again.
				if (MainWindow.bChangeCountry)
				{
					LoadDropdownDefaultPayroll();
					MainWindow.bChangeCountry = false;
				}

				// Placeholder only; the stored DeviceWorkingAutoSyncTime replaces it further down.
				if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
					ControlHelper.SetDevExpTextEdit(txtAutoSyncTime, "12:00 AM");
				else
					ControlHelper.SetDevExpTextEdit(txtAutoSyncTime, "00:00");

				txtDefaultPayroll = SystemSettings.DefaultPayroll.ToString();
				encodingCsv = SystemSettings.CSVFormat;

				// A default payroll is selected only when it parses to a positive number and is
				// available for the country. Otherwise, for example with "0", the first entry is
				// selected.
				if (clsCommon.ToInt(txtDefaultPayroll) > 0 && Function.IsCheckPayrollSystemCountryAvailability(txtDefaultPayroll))
					cboDefaultPayroll.SelectedIndex = cboDefaultPayroll.GetIndexByKeyValue(txtDefaultPayroll);
				else
					cboDefaultPayroll.SelectedIndex = 0;

				DataRow[] row;
				// Every setting below is looked up in dtTemp by fdSettingName, and its value is
				// read from column 1. The table is disposed when this block ends.
				using (var dtTemp = clsFuncs.GetAllSystemSettings())
				{
					// Select returns every matching row; only the first match is used.
					row = dtTemp.Select("fdSettingName='DatetimeFormat'");
					tmpDateFormat = row[0][1].ToString();

					// First of the two checks that can set boolChange; the hour format check below
					// is the other.
					if (tmpDateFormat != SystemSettings.DateTimeFormat)
						boolChange = true;

					// The date and time parts are split on the space. A stored value without a
					// space leaves no strDateFormat[1], and the lookup below throws into the
					// catch.
					string[] strDateFormat = tmpDateFormat.Split(' ');
					// The date part is upper-cased, so "dd/MM/yyyy" is shown and selected as
					// "DD/MM/YYYY".
					cboDateFormat.Text = strDateFormat[0].ToUpper();
					cboDateFormat.SelectedItem = strDateFormat[0].ToUpper();

					// The stored value is a date pattern and a time pattern joined by one space,
					// for example "dd/MM/yyyy HH:mm:ss". The second part picks the time format, and
					// any pattern other than these two leaves bTimeFormat at its default.
					if (strDateFormat[1] == "HH:mm:ss")
					{
						bTimeFormat = DateTimeFormat_TimeFormat.Hour24;
						cboTimeFormat.SelectedItem = "24 Hours";
					}
					else if (strDateFormat[1] == "hh:mm:ss")
					{
						bTimeFormat = DateTimeFormat_TimeFormat.Hour12;
						cboTimeFormat.SelectedItem = "12 Hours";
					}

					row = dtTemp.Select("fdSettingName='HourFormat'");
					// The stored text is converted to the hour format enum and back to its display
					// value to select the combo item.
					HourDisplayOption = clsFuncs.GetEnum_HourFormat(row[0][1].ToString());

					if (HourDisplayOption != SystemSettings.HourFormat)
						boolChange = true;

					cboHourFormat.SelectedItem = clsFuncs.GetEnumValue_HourFormat(HourDisplayOption);

					row = dtTemp.Select("fdSettingName='MiniMapCount'");
					intMiniMapCount = clsCommon.ToInt(row[0][1].ToString());

					cboMiniMapCount.SelectedItem = intMiniMapCount.ToString();

					row = dtTemp.Select("fdSettingName='ClientLogOffTime'");
					// Integer division by 60, so a stored 150 shows as 2, and anything under 60
					// shows as 0.
					intClientLogOff = clsCommon.ToInt(row[0][1].ToString()) / 60;

					txtClientLogOff.Text = intClientLogOff.ToString();

					row = dtTemp.Select("fdSettingName='CalendarType'");
					intCalendarType = clsCommon.ToInt(row[0][1].ToString());
					// The stored number is used directly as the combo index.
					cboCalendarType.SelectedIndex = intCalendarType;

					row = dtTemp.Select("fdSettingName='IsEnableAuthentication'");
					strEnabled = row[0][1].ToString();
					// Flags in this group are stored as "1" and "0"; any value other than "1"
					// leaves the box unchecked. Later settings use "Y" or "Yes" instead.
					chkEnableAuthentication.IsChecked = strEnabled == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='CSVFormat'");
					// Replaces the CSVFormat value taken from SystemSettings earlier in the
					// method, and it is written back to SystemSettings a few lines below.
					encodingCsv = clsCommon.ToInt(row[0][1]);
					cboCsvFormat.SelectedIndex = encodingCsv;

					row = dtTemp.Select("fdSettingName='PasswordExpiryDay'");
					intExpDay = clsCommon.ToInt(row[0][1]);

					// GetIndexByValue maps the stored day count to its position in the dropdown.
					cboPasswordExpiryDay.SelectedIndex = GetIndexByValue(intExpDay);

					row = dtTemp.Select("fdSettingName='IsDisplayCountTreeView'");
					strfdtotal = row[0][1].ToString();

					// The assignment inside the condition sets
					// SystemSettings.IsDisplayCountTreeView to whether the stored text equals
					// "Yes", and that same bool checks the box.
					chkTotalCount.IsChecked = (SystemSettings.IsDisplayCountTreeView = strfdtotal == "Yes") ? true : false;
					SystemSettings.CSVFormat = encodingCsv;

					row = dtTemp.Select("fdSettingName='DeviceConnectionTimeout'");
					intTimeOutValue = clsCommon.ToInt(row[0][1].ToString());

					txtConnectionTimeOut.Text = intTimeOutValue.ToString();

					row = dtTemp.Select("fdSettingName='SyncUserTerminal'");
					fdSyncUser = row[0][1].ToString();
					chkSyncUserTerminal.IsChecked = fdSyncUser == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='WiegandSetup'");
					fdWiegand = row[0][1].ToString();
					chkAllowWiegandSettings.IsChecked = fdWiegand == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='CheckUpdate'");
					fdCheckUpdate = row[0][1].ToString();
					chkAutoCheckUpdate.IsChecked = fdCheckUpdate == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='AutoUpdate'");
					fdAutoUpdate = row[0][1].ToString();
					chkAutoUpServer.IsChecked = fdAutoUpdate == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='WriteDebugLog'");
					fdTroubleshoot = row[0][1].ToString();
					chkEnableTroubleshootLog.IsChecked = fdTroubleshoot == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='RemoveTerminalOffline'");
					fdRemoveOffline = row[0][1].ToString();
					chkRemoveTerminalOffline.IsChecked = fdRemoveOffline == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='DisableRTEvents'");
					fdDisableRealTime = row[0][1].ToString();
					chkDisableRealTime.IsChecked = fdDisableRealTime == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='DisableOffline'");
					fdDisableOffline = row[0][1].ToString();
					chkDisableOffline.IsChecked = fdDisableOffline == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='DeviceWorkingAutoSyncTime'");
					// The conversion follows the cached SystemSettings.TimeFormat, not the
					// bTimeFormat just read from storage. The two differ when boolChange is set,
					// because the cache is updated only near the end of this block.
					if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
						fdAutoSyncTime = clsFuncs.Convert2400ToAMPM(row[0][1].ToString());
					else
						fdAutoSyncTime = row[0][1].ToString();
					// Overwrites the placeholder set above. The time placeholders further down
					// overwrite it again, and it is restored after them.
					txtAutoSyncTime.Text = fdAutoSyncTime;

					row = dtTemp.Select("fdSettingName='isEnableDeviceWorkingStatus'");
					fdWorkStatus = row[0][1].ToString();
					chkEnableDeviceWorkingStatus.IsChecked = fdWorkStatus == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='EnableDisplayTimezone'");
					enableDisplayTimezone = row[0][1].ToString();
					chkEnableTimezoneSettings.IsChecked = enableDisplayTimezone == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='DisplayTimezone'");
					displayTimezone = row[0][1].ToString();
					// The information icon and its tooltip appear only when DisplayTimezone holds
					// a value. The tooltip is the translated "Likely" on one line and the value
					// formatted by calendar type on the next, and the joined text is passed
					// through PopulateMultilangual once more.
					if (displayTimezone != "")
					{
						imgInformation.Visibility = Visibility.Visible;
						imgInformation.ToolTip = clsFuncs.PopulateMultilangual(clsFuncs.PopulateMultilangual("Likely") + Constants.vbNewLine + clsCommon.ToDateTimeFormatByCalendarType(displayTimezone));
					}
					else
					{
						imgInformation.Visibility = Visibility.Hidden;
					}

					row = dtTemp.Select("fdSettingName='TemperatureThreshold'");
					displayTemperatureLevel = row[0][1].ToString();
					// One threshold feeds both text boxes; which of them is visible is decided at
					// the end of the method by software type.
					txtTemperatureV3.Text = displayTemperatureLevel;
					txtTemperatureThreshold.Text = displayTemperatureLevel;

					row = dtTemp.Select("fdSettingName='DisableRealTimeADMS'");
					fdDisableRealTimeADMS = row[0][1].ToString();
					chkDisableRealTimeADMS.IsChecked = fdDisableRealTimeADMS == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='SpecifyTime'");
					intSpecify = clsCommon.ToInt(row[0][1].ToString());
					// Any non-zero stored number counts as checked.
					chkSpecify.IsChecked = intSpecify != 0 ? true : false;

					row = dtTemp.Select("fdSettingName='ShowPayClass'");
					fdClassSetting = row[0][1].ToString();
					chkShowPayClassSetting.IsChecked = fdClassSetting == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='AcceptEditData'");
					fdAcceptEditData = row[0][1].ToString();
					chkAcceptEditedData.IsChecked = fdAcceptEditData == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='ShowWorkCode'");
					showWorkCode = row[0][1].ToString();
					chkShowWorkCode.IsChecked = showWorkCode == "Yes" ? true : false;

					row = dtTemp.Select("fdSettingName='FirstDayOfWeek'");
					FirstDayOfWorkTmp = clsCommon.ToInt(row[0][1].ToString());
					cboFirstDayWork.SelectedIndex = FirstDayOfWorkTmp;

					row = dtTemp.Select("fdSettingName='PayrollCycle'");
					PayrollCycleTmp = clsCommon.ToInt(row[0][1].ToString());
					// PayrollCycle is stored 1-based and the combo index is 0-based, so a stored 1
					// selects index 0.
					cboPayrollCycle.SelectedIndex = PayrollCycleTmp - 1;

					row = dtTemp.Select("fdSettingName='PayrollDate'");
					fdPayrollStartDate = row[0][1].ToString();
					// An empty stored date clears the picker instead of parsing it.
					if (fdPayrollStartDate == "")
					{
						txtPayrollStartDate.DisplayDate_Empty();
					}
					else
					{
						txtPayrollStartDate.DisplayDate(fdPayrollStartDate);
					}

					row = dtTemp.Select("fdSettingName='CurrencySymbol'");
					fdCurrency = row[0][1].ToString();
					txtCurrency.Text = fdCurrency;

					// Rows 0 to 3 feed the W, R, O and H control groups in that order. Columns 0
					// to 2 are whole numbers, and column 3 is a "Y" flag for the total checkbox. A
					// table with fewer than four rows throws into the catch.
					using (var dt = clsFuncs.GetAllDayTypeWages())
					{
						dtDayTypeWage = dt;

						txtW_Work.Value = clsCommon.ToInt(dt.Rows[0][0]);
						txtW_OT.Value = clsCommon.ToInt(dt.Rows[0][1]);
						txtW_DiffOT.Value = clsCommon.ToInt(dt.Rows[0][2]);
						chkW_total.IsChecked = dt.Rows[0][3].ToString() == "Y" ? true : false;
						txtR_Work.Value = clsCommon.ToInt(dt.Rows[1][0]);
						txtR_OT.Value = clsCommon.ToInt(dt.Rows[1][1]);
						txtR_DiffOT.Value = clsCommon.ToInt(dt.Rows[1][2]);
						chkR_total.IsChecked = dt.Rows[1][3].ToString() == "Y" ? true : false;
						txtO_Work.Value = clsCommon.ToInt(dt.Rows[2][0]);
						txtO_OT.Value = clsCommon.ToInt(dt.Rows[2][1]);
						txtO_DiffOT.Value = clsCommon.ToInt(dt.Rows[2][2]);
						chkO_total.IsChecked = dt.Rows[2][3].ToString() == "Y" ? true : false;
						txtH_Work.Value = clsCommon.ToInt(dt.Rows[3][0]);
						txtH_OT.Value = clsCommon.ToInt(dt.Rows[3][1]);
						txtH_DiffOT.Value = clsCommon.ToInt(dt.Rows[3][2]);
						chkH_total.IsChecked = dt.Rows[3][3].ToString() == "Y" ? true : false;
					}

					// Applies the colour indexes computed at the start, now that the day-type
					// colour dropdowns have been reloaded.
					cboColor_Working.SelectedIndex = intColorWorkingID;
					cboColor_Holiday.SelectedIndex = intColorHolidayID;
					cboColor_Restday.SelectedIndex = intColorRestingID;
					cboColor_Offday.SelectedIndex = intColorOffdayID;
					cboColor_LeaveType.SelectedIndex = intColorLeaveTypeID;
					cboColor_FalseLog.SelectedIndex = GetFalseLogColorID(MainWindow.gColorFalseLog);

					txtName_Working.Text = MainWindow.gContentWorkday;
					txtName_Restday.Text = MainWindow.gContentRestday;
					txtName_Offday.Text = MainWindow.gContentOffday;
					txtName_Holiday.Text = MainWindow.gContentHoliday;
					txtName_LeaveType.Text = clsFuncs.PopulateMultilangual("Leave Day (%original_name%)");

					// The enum value is cast straight to the combo index, so enum order must match
					// item order.
					cboDay_Working.SelectedIndex = (int)SystemSettings.WorkingDay;
					cboDay_Restday.SelectedIndex = (int)SystemSettings.RestingDay;

					row = dtTemp.Select("fdSettingName='ContentAbsent'");
					txtNameAbsent = row[0][1].ToString();
					// An empty stored name, or one equal to the translated "Absent", is shown as
					// the placeholder template. Any other text is treated as a custom name and
					// shown as stored.
					if (txtNameAbsent == string.Empty || txtNameAbsent == clsFuncs.PopulateMultilangual("Absent"))
					{
						txtName_Absent.Text = clsFuncs.PopulateMultilangual("Absent (%original_name%)");
					}
					else
					{
						txtName_Absent.Text = txtNameAbsent;
					}


					row = dtTemp.Select("fdSettingName='UserIDFormat'");
					UserIDFormatTmp = clsCommon.ToInt(row[0][1].ToString());
					cboUserIDFormat.SelectedIndex = UserIDFormatTmp;

					row = dtTemp.Select("fdSettingName='ShowSuspendUser'");
					fdShowSuspend = row[0][1].ToString();
					chkShowSuspendUser.IsChecked = fdShowSuspend == "1" ? true : false;

					row = dtTemp.Select("fdSettingName='EmployeeIDSel'");
					fdEmpSel = row[0][1].ToString();
					chkEmployeeIDSel.IsChecked = fdEmpSel == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='EnableUserIDEditable'");
					enableUserEditable = row[0][1].ToString();
					chkEnableUserIDEditable.IsChecked = enableUserEditable == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='ShowLastNameFirst'");
					showLastNameFirst = row[0][1].ToString();
					chkShowLastNameFirst.IsChecked = showLastNameFirst == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='DuplicatedPassword'");
					fdDuplicatedPassword = row[0][1].ToString();
					chkDuplicatedPassword.IsChecked = fdDuplicatedPassword == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='FilterUser'");
					intFilterUser = clsCommon.ToInt(row[0][1].ToString());
					cboFilterUser.SelectedIndex = intFilterUser;

					row = dtTemp.Select("fdSettingName='Payrate3Dp'");
					fdPayrate3dp = row[0][1].ToString();
					chkPayrate3dp.IsChecked = fdPayrate3dp == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='IsDuplicatedEmpID'");
					IsDuplicated = row[0][1].ToString();
					chkDuplicatedEmpID.IsChecked = IsDuplicated == "Y" ? true : false;


					row = dtTemp.Select("fdSettingName='EmployeePhotoConvert'");
					isConvertPhoto = row[0][1].ToString();
					chkConvertPhoto.IsChecked = isConvertPhoto == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='DisableManualDownload'");
					// Same integer division by 60 as the log-off time; the auto-download start and
					// end values below are handled the same way.
					intDisableDownload = clsCommon.ToInt(row[0][1].ToString()) / 60;

					// Auto Download Timing
					row = dtTemp.Select("fdSettingName='AutoDownloadTimingStart'");
					intStartTimingSetting = clsCommon.ToInt(row[0][1].ToString()) / 60;

					row = dtTemp.Select("fdSettingName='AutoDownloadTimingEnd'");
					intEndTimingSetting = clsCommon.ToInt(row[0][1].ToString()) / 60;

					// Called only once the three divided values above hold this load's settings.
					SetAutoIntervalDisplayFormat();

					row = dtTemp.Select("fdSettingName='DeleteAttendanceFromDevice'");
					fdDeleteAtt = row[0][1].ToString();
					chkDeleteAtt.IsChecked = fdDeleteAtt == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='DownloadPhotoWithAttendance'");
					downloadAttendancePhoto = row[0][1].ToString();
					chkDownloadAttPhoto.IsChecked = downloadAttendancePhoto == "Y" ? true : false;
					// The placeholders follow bTimeFormat, which was read from storage, while the
					// stored times below are converted according to SystemSettings.TimeFormat. If
					// a 24-hour format is stored while the cache says 12-hour, the placeholders
					// are "01:00" but the values become AM/PM.
					if (bTimeFormat == DateTimeFormat_TimeFormat.Hour12)
					{
						ControlHelper.SetDevExpTextEdit(txtSpecifyFirst, "01:00 AM");
						ControlHelper.SetDevExpTextEdit(txtSpecifySecond, "02:00 AM");
						ControlHelper.SetDevExpTextEdit(txtAutoSyncTime, "12:00 AM");
					}
					else
					{
						ControlHelper.SetDevExpTextEdit(txtSpecifyFirst, "01:00");
						ControlHelper.SetDevExpTextEdit(txtSpecifySecond, "02:00");
						ControlHelper.SetDevExpTextEdit(txtAutoSyncTime, "00:00");
					}

					row = dtTemp.Select("fdSettingName='SpecifyTimeFirst'");
					if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
					{
						fdSpecifyTimeFirst = clsFuncs.Convert2400ToAMPM(row[0][1].ToString());
					}
					else
					{
						fdSpecifyTimeFirst = row[0][1].ToString();
					}

					txtSpecifyFirst.Text = fdSpecifyTimeFirst;

					row = dtTemp.Select("fdSettingName='SpecifyTimeSecond'");
					if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
					{
						fdSpecifyTimeSecond = clsFuncs.Convert2400ToAMPM(row[0][1].ToString());
					}
					else
					{
						fdSpecifyTimeSecond = row[0][1].ToString();
					}

					txtSpecifySecond.Text = fdSpecifyTimeSecond;
					// Restores the sync time that the placeholder step just overwrote.
					txtAutoSyncTime.Text = fdAutoSyncTime;

					row = dtTemp.Select("fdSettingName='GenerateAfterComplete'");
					fdGenerate = row[0][1].ToString();
					chkGenerateAfter.IsChecked = fdGenerate == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='DeletePhotoFromDevice'");
					fdDeleteAttPhoto = row[0][1].ToString();
					chkDeleteAttPhoto.IsChecked = fdDeleteAttPhoto == "Y" ? true : false;

					row = dtTemp.Select("fdSettingName='CreateUserOnDevice'");
					fdCreateUser = row[0][1].ToString();
					chkCreateUser.IsChecked = fdCreateUser == "Y" ? true : false;

					// The cached settings are replaced only when the stored date/time or hour
					// format differs from them. The date part gets " 24" appended, as the save stores it, so
					// "dd/MM/yyyy HH:mm:ss" yields DateFormat "dd/MM/yyyy 24".
					if (boolChange)
					{
						SystemSettings.DateFormat = strDateFormat[0] + " 24";
						SystemSettings.TimeFormat = bTimeFormat;
						SystemSettings.HourFormat = HourDisplayOption;
						SystemSettings.DateTimeFormat = tmpDateFormat;
						SystemSettings.DateTimeFormat_SQL = clsCommon.GetSQLDateTimeFormat(tmpDateFormat);
					}

					// The VMS settings are read only if the visitor group is visible at this
					// moment. The collapse for MDB or Lite happens later in this method, so it
					// affects this check only on later calls.
					if (grpVisitor.Visibility == Visibility.Visible)
					{
						row = dtTemp.Select("fdSettingName='VMSStartUser'");
						startCreateUser = row[0][1].ToString();
						txtStartUser.Text = startCreateUser;

						row = dtTemp.Select("fdSettingName='VMSEndUser'");
						endCreateUser = row[0][1].ToString();
						txtEndUser.Text = endCreateUser;

						row = dtTemp.Select("fdSettingName='VMSVisitorPhoto'");
						visitorStartPhoto = clsCommon.ToInt(row[0][1].ToString());
						chkVisitorPhoto.IsChecked = visitorStartPhoto == 0 ? false : true;

						row = dtTemp.Select("fdSettingName='VMSLanguageCode'");
						// Set before SetLanguageDisplayVMS, which runs immediately after.
						m_LangCodeVMS = row[0][1].ToString();

						SetLanguageDisplayVMS();
					}
				}


				// for watermark
				using (DataTable dtWatermark = clsFuncs.GetAllCompanyInfo())
				{
					// The panel keeps a reference to this table after the using block ends.
					dtCompanyInfo = dtWatermark;
					if (dtWatermark.Rows.Count > 0)
					{

						// Only "N" hides the watermark; any other value, including an empty one,
						// shows it.
						if (dtWatermark.Rows[0]["fdShowWatermark"].ToString() == "N")
						{
							chkShowWatermark.IsChecked = false;
							ShowWatermark(false);
						}
						else
						{
							chkShowWatermark.IsChecked = true;
							ShowWatermark(true);
						}

						SetWatermarkDropdownItem(dtWatermark.Rows[0]["fdWatermarkText"].ToString());


						txtTimingPath.Text = dtWatermark.Rows[0]["fdTimingPath"].ToString();
						// The logo is stored as Base64 text. Zero decoded bytes clears the image
						// instead of decoding it.
						byte[] bimage = Convert.FromBase64String(dtWatermark.Rows[0]["fdLogo"].ToString());
						if (!(bimage.Length == 0))
						{
							using (MemoryStream mem = new MemoryStream())
							{
								mem.Write(bimage, 0, bimage.Length);
								mem.Position = 0;
								BitmapImage image = new BitmapImage();

								image.BeginInit();
								// OnLoad makes EndInit read the whole stream, so the image stays
								// usable after the MemoryStream is disposed at the end of this
								// block.
								image.CacheOption = BitmapCacheOption.OnLoad;
								image.StreamSource = mem;
								image.EndInit();

								// The loaded image is re-encoded as JPEG and written to
								// Data\Logo.jpg under the startup path. FileMode.Create replaces
								// any existing file.
								JpegBitmapEncoder encoder = new JpegBitmapEncoder();
								System.Guid id = Guid.NewGuid();
								string filePath = SystemSettings.StartupPath + @"\Data\Logo.jpg";
								encoder.Frames.Add(BitmapFrame.Create(image));
								// The using statement covers only the single Save call beneath it,
								// so the file is closed before the image is assigned.
								using (FileStream filestream = new FileStream(filePath, FileMode.Create))

									encoder.Save(filestream);

								imgLogo.Source = image;

							}
						}
						else
						{
							imgLogo.Clear();

						}


					}

					else
					{
						// With no company info row, the watermark dropdown falls back to
						// "Customize Text" and the logo is cleared.
						SetWatermarkDropdownItem("Customize Text");
						imgLogo.Clear();
					}
				}

				currentTabIndex = tabUC.SelectedIndex;

				if (Function.GetPayrollIsVisible())
				{
					cboDefaultPayroll.Visibility = Visibility.Visible;
					tblDefaultPayroll.Visibility = Visibility.Visible;
				}
				else
				{
					cboDefaultPayroll.Visibility = Visibility.Collapsed;
					tblDefaultPayroll.Visibility = Visibility.Collapsed;
				}

				// The visitor tab and group are hidden for an MDB database or for the Lite
				// software type.
				if (SystemSettings.Database == DatabaseType.MDB || IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
				{
					this.tabVisitor.Visibility = Visibility.Collapsed;
					this.grpVisitor.Visibility = Visibility.Collapsed;
				}

				// For Lite, the rows for the mini map, auto start, false log colour, device
				// options and timezone are sized to zero or collapsed, and the grids get fixed
				// heights.
				if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite)
				{
					btnResetAccess.Visibility = Visibility.Hidden;
					grdSystem.Height = 300;
					grdMiniMap.Height = new GridLength(0, GridUnitType.Pixel);
					cboMiniMapCount.Visibility = Visibility.Hidden;
					grdAutoStartServer.Height = new GridLength(0, GridUnitType.Pixel);
					chkAutoUpServer.Visibility = Visibility.Hidden;
					grdFalseLogColor.Height = new GridLength(0, GridUnitType.Pixel);
					gridDevice.Height = 150;
					grdSyncUser.Visibility = Visibility.Collapsed;
					grdDisableOffline.Visibility = Visibility.Collapsed;
					grdDisableRealTime.Visibility = Visibility.Collapsed;
					grdRemoveOffline.Visibility = Visibility.Collapsed;
					grdDisableRealTimeADMS.Visibility = Visibility.Collapsed;
					chkDisableOffline.Visibility = Visibility.Hidden;
					chkDisableRealTime.Visibility = Visibility.Hidden;
					chkRemoveTerminalOffline.Visibility = Visibility.Hidden;
					chkSyncUserTerminal.Visibility = Visibility.Hidden;
					grdEnableDisplayTimezone.Visibility = Visibility.Collapsed;
					lblEnableTimezoneSettings.Visibility = Visibility.Hidden;
					lblEnableTimezoneSettingsDesc.Visibility = Visibility.Hidden;
					chkEnableTimezoneSettings.Visibility = Visibility.Hidden;

					rdfResetPassword.Height = new GridLength(0);
				}

				// The authentication controls stay visible only for Lite when SystemUserID is 0 or
				// 1; every other combination hides them.
				if (!(IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite && (SystemSettings.SystemUserID == 1 || SystemSettings.SystemUserID == 0)))
				{
					tblEnableAuthentication.Visibility = Visibility.Hidden;
					chkEnableAuthentication.Visibility = Visibility.Hidden;
					lblEnableAuthentication.Visibility = Visibility.Hidden;
				}


				// IsChecked is a nullable bool, so an indeterminate state does not match false and
				// leaves the password policy visible.
				if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Lite && chkEnableAuthentication.IsChecked == false) SetVisiblePasswordPolicy(false);

				// The non-short-circuit & still evaluates all three comparisons, and all three
				// ADMS values must be non-empty to show the temperature group.
				if (MainWindow.gAdmsUsername != string.Empty & MainWindow.gAdmsPassword != string.Empty & MainWindow.gAdmsDomainUrl != string.Empty)
				{
					grdTemperature.Visibility = Visibility.Visible;
				}
				else
				{
					grdTemperature.Visibility = Visibility.Hidden;
				}

				// Same condition as above; it sizes the face ADMS row to 35 pixels or to zero.
				if (MainWindow.gAdmsUsername != string.Empty & MainWindow.gAdmsPassword != string.Empty & MainWindow.gAdmsDomainUrl != string.Empty)
				{
					rdfFaceAdms.Height = new GridLength(35);
				}
				else
				{
					rdfFaceAdms.Height = new GridLength(0);
				}

				// The V3 temperature field is shown only in Lite; other editions keep only the
				// main threshold box.
				if (IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.Lite)
				{
					tblTemperatureV3.Visibility = Visibility.Hidden;
					txtTemperatureV3.Visibility = Visibility.Hidden;
				}


			}
			catch
			{
			}

			// Reached after a normal load and after a swallowed exception alike.
			finishUpdate = false;
			ShowControlEditState(false);

			// Both buttons follow the same system parameter privilege.
			btnEdit.IsEnabled = UserPrivilege.SystemSettings.SystemParamenterSettings;
			btnResetAccess.IsEnabled = UserPrivilege.SystemSettings.SystemParamenterSettings;

			// Cleared only after every control has been set.
			isLoading = false;
		}
	}
}
