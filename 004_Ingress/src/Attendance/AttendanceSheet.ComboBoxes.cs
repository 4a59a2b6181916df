/*
 * Builds the attendance sheet's filter and lookup lists and decides which optional grid columns to
 * show. PopulateComboBox_Language fills the date-range combo with localized captions and sets the
 * six time-column header templates from application resources. It then scans every schedule row to
 * set column-visibility flags, which it passes to Rearrange_ColumnLocation. PopulateComboBox reads
 * leave types, schedules and remarks from the database into the class's list fields, and rebuilds
 * the day-type combo only when its cached captions are empty or differ from MainWindow's current
 * ones. Both methods log any exception and return, so lists filled before the failing step stay in
 * place.
 */
using AppLib;
using AppLib.Data;
using AppLib.model;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingress.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using lib = AppLib.lib;
using InUS = AppLib.IngressLib;



namespace Ingress.Attendance {

	public partial class AttendanceSheet : UserControl {

        #region UI

        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so the exception text written to
        /// the error log below names it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PopulateComboBox_Language() {
			try {
				// Clearing first means a repeated call rebuilds the date entries instead of
				// appending a second set.
				cboDate.Items.Clear();
				ComboBoxEditItem itm1 = new ComboBoxEditItem();
				itm1.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_LastDays");
				itm1.Tag                            = "Filter_LastDays";
				// Removing the handler before adding it leaves exactly one RadioButton_Click
				// subscription per item; every enabled date entry follows this pattern.
				itm1.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm1.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm1);

				ComboBoxEditItem itm2 = new ComboBoxEditItem();
				itm2.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_ThisWeek");
				itm2.Tag                            = "Filter_ThisWeek";
				itm2.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm2.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm2);

				ComboBoxEditItem itm3 = new ComboBoxEditItem();
				itm3.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_ThisMonth");
				itm3.Tag                            = "Filter_ThisMonth";
				itm3.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm3.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm3);

				ComboBoxEditItem itm4 = new ComboBoxEditItem();
				itm4.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_LastMonth");
				itm4.Tag                            = "Filter_LastMonth";
				itm4.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm4.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm4);

				// The payroll entry is added in both branches, so it always sits fifth and the
				// later entries keep their positions. When PayrollDate is empty, the entry is
				// disabled and gets no click handler.
				if (InUS.SystemSettings.PayrollDate != string.Empty) {
					ComboBoxEditItem itm5           = new ComboBoxEditItem();
					itm5.Content                    = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_ThisPayroll");
					itm5.Tag                        = "Filter_ThisPayroll";
					itm5.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(RadioButton_Click);
					itm5.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(RadioButton_Click);
					cboDate.Items.Add(itm5);
				}
				else {
					ComboBoxEditItem itm5           = new ComboBoxEditItem();
					itm5.Content                    = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_ThisPayroll");
					itm5.Tag                        = "Filter_ThisPayroll";
					itm5.IsEnabled                  = false;
					cboDate.Items.Add(itm5);
				}

				ComboBoxEditItem itm6               = new ComboBoxEditItem();
				itm6.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Report_Date");
				itm6.Tag                            = "Report_Date";
				itm6.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm6.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm6);

				ComboBoxEditItem itm7               = new ComboBoxEditItem();
				itm7.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_ThisYear");
				itm7.Tag                            = "Filter_ThisYear";
				itm7.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm7.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm7);

				ComboBoxEditItem itm8               = new ComboBoxEditItem();
				itm8.Content                        = AppLib.lib.clsFuncs.PopulateMultilangual("Filter_CustomDate");
				itm8.Tag                            = "Filter_CustomDate";
				itm8.PreviewMouseLeftButtonDown     -= new MouseButtonEventHandler(RadioButton_Click);
				itm8.PreviewMouseLeftButtonDown     += new MouseButtonEventHandler(RadioButton_Click);
				cboDate.Items.Add(itm8);
				// The ResourceDictionary indexer returns null for a missing key, and the "as" cast
				// returns null for a resource that is not a DataTemplate; either way that column
				// is left without a header template.
				grcIn.HeaderTemplate                = Application.Current.Resources[MainWindow.gContentInName]      as DataTemplate;
				grcBreak.HeaderTemplate             = Application.Current.Resources[MainWindow.gContentBreakName]  as DataTemplate;
				grcResume.HeaderTemplate            = Application.Current.Resources[MainWindow.gContentResumeName] as DataTemplate;
				grcOut.HeaderTemplate               = Application.Current.Resources[MainWindow.gContentOutName]    as DataTemplate;
				grcOT.HeaderTemplate                = Application.Current.Resources[MainWindow.gContentOTName]     as DataTemplate;
				grcDone.HeaderTemplate              = Application.Current.Resources[MainWindow.gContentDoneName]   as DataTemplate;

				// The three options arrive by ref, and showDiffOT can still be raised by the
				// schedule scan that follows.
				Function.Roster_CheckOptions(ref showDailyTotals, ref showAutoCalcOT, ref showDiffOT);
				// Within this scan the flags are only ever set to true and never back to false.
				// One matching schedule is enough, and a flag already true before the call stays
				// true.
				using (DataTable dt = AppLib.lib.clsSQL.Sche_All_Get()) {
					if (dt != null && dt.Rows.Count > 0) {
						int iRowCount = dt.Rows.Count;
						for (int i = 0; i < iRowCount; i++) {
							switch (dt.Rows[i]["sType"].ToString()) {
								// Type "0" reads the plain first/second columns and type "1" reads
								// the sM_ columns. A non-empty first or second In enables
								// Break/Resume, and a non-empty first or second Out enables
								// OT/Done. For example, a type "1" row with sM_FirstIn empty and
								// sM_SecondIn filled sets showBreakResume.
								case "0":
									if (!string.IsNullOrEmpty(dt.Rows[i]["sFirstIn"].ToString()) || !string.IsNullOrEmpty(dt.Rows[i]["sSecondIn"].ToString()))     showBreakResume = true;
									if (!string.IsNullOrEmpty(dt.Rows[i]["sFirstOut"].ToString())|| !string.IsNullOrEmpty(dt.Rows[i]["sSecondOut"].ToString())) showOTDone = true;
									break;
								case "1":
									if (!string.IsNullOrEmpty(dt.Rows[i]["sM_FirstIn"].ToString()) || !string.IsNullOrEmpty(dt.Rows[i]["sM_SecondIn"].ToString()))    showBreakResume = true;
									if (!string.IsNullOrEmpty(dt.Rows[i]["sM_FirstOut"].ToString())|| !string.IsNullOrEmpty(dt.Rows[i]["sM_SecondOut"].ToString())) showOTDone = true;
									break;
								// Type "2" sets both flags only when bShift is "0" and at least
								// one of sFirstName or sSecondName is empty. Any other sType value
								// leaves both flags as they were.
								case "2":
									if (dt.Rows[i]["bShift"].ToString() == "0" && (dt.Rows[i]["sFirstName"].ToString() == ""  || dt.Rows[i]["sSecondName"].ToString() == "")) {
										showBreakResume = true;
										showOTDone = true;
									}
									break;
							}
                            // Regardless of type, a non-empty stand or break total, or a flat
                            // total that the helper converts to more than zero minutes, turns
                            // showDiffOT on.
                            if (!string.IsNullOrEmpty(dt.Rows[i]["sTotalStand"].ToString()) || !string.IsNullOrEmpty(dt.Rows[i]["sTotalBreak"].ToString()) || (AppLib.lib.clsFuncs.GetTotalMinuteByHour(dt.Rows[i]["sTotalFlat"].ToString()) > 0)) {
                                if (!showDiffOT) showDiffOT = true;
                            }
						}
                    }
				}
				// This runs even when no schedules were returned, using whatever flag values are
				// currently held.
				Rearrange_ColumnLocation(showBreakResume, showOTDone, showDiffOT, showDailyTotals, showAutoCalcOT);
			}
			catch (Exception ex) {
				// The method name passed here identifies where the failure happened; any steps
				// after the failing one are skipped.
				AppLib.lib.clsFuncs.WriteErrorLog(InUS.SystemSettings.ModuleName, "PopulateComboBox_Language", "", ex.ToString());
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PopulateComboBox() {
			try {
				// A blank entry with id 0 is placed ahead of the database rows, so the leave list
				// always offers an empty choice at index 0.
				_leaveCollection        = new List<LeaveType>();
				_leaveCollection        .Add(new LeaveType() { iLeave = 0, sLeave = "", bLeave = false });

				using (DataTable dt = AppLib.lib.clsSQL.LeaveType_Get()) {
					if (dt != null && dt.Rows.Count > 0) {
						for (int i = 0, iRowCount = dt.Rows.Count; i < iRowCount; i++) {
							_leaveCollection.Add(new LeaveType() { iLeave = AppLib.lib.clsCommon.ToInt(dt.Rows[i]["iID"]), sLeave = dt.Rows[i]["sName"].ToString(), bLeave = false });
						}
					}
				}

				// Unlike leave and remark lists, the schedule list gets no blank first entry.
				_scheCollection        	= new List<Schedule>();

				using (DataTable dt = AppLib.lib.clsSQL.Sche_Get()) {
					if (dt != null && dt.Rows.Count > 0) {
						int iRowCount = dt.Rows.Count;

						for (int i = 0; i < iRowCount; i++) {

							// When ShowPayClass is "0", schedules with iType 3 are left out of the
							// list.
							if (InUS.SystemSettings.ShowPayClass == "0" && AppLib.lib.clsCommon.ToInt(dt.Rows[i]["iType"]) == 3) continue;

							// The display text is sName followed by " [" and sCode.
							_scheCollection.Add(new Schedule() {
								iSchedule           = AppLib.lib.clsCommon.ToInt(dt.Rows[i]["iID"]),
								sSchedule           = dt.Rows[i]["sName"] + " ["+ dt.Rows[i]["sCode"],
								bIsChecked          = false
							});
						}
					}
				}

				_remarkCollection                   = new List<Remark>();
				// The remark list keeps the same blank-first layout as the leave list.
				_remarkCollection                   .Add(new Remark() { iRemark = 0, sRemark = "", bRemark = false });

				// m_remarks is filled with the same remarks as _remarkCollection, but as
				// separate Remark objects. Changing bRemark in one list does not affect the other.
				m_remarks                         = new List<Remark>();
				m_remarks                         .Add(new Remark() { iRemark = 0, sRemark = "", bRemark = false });

				using (DataTable dt = AppLib.lib.clsSQL.Remark_Get()) {
					if (dt != null && dt.Rows.Count > 0) {
						for (int i = 0, iRowCount = dt.Rows.Count; i < iRowCount; i++) {
							// Here the id is converted through its string form, while the leave
							// and schedule ids are passed to ToInt directly.
							int iRemarkID       = AppLib.lib.clsCommon.ToInt(dt.Rows[i]["iID"].ToString());
							string sRemarkDesc  = dt.Rows[i]["sRemark"].ToString();

							_remarkCollection   .Add(new Remark() { iRemark = iRemarkID, sRemark = sRemarkDesc, bRemark = false });
							m_remarks.Add(new Remark() { iRemark = iRemarkID, sRemark = sRemarkDesc, bRemark = false });
						}
					}
				}

				// The combo is rebuilt only when the cache is empty, as on the first call, which
				// fills keys "0" to "3", or when any cached caption differs from MainWindow's
				// current value. Otherwise the existing day-type items are kept.
				bool _bPopulate                     = false;
				if (dayTypeCaptions.Count == 0) {
					dayTypeCaptions.Add("0", MainWindow.gContentWorkday);
					dayTypeCaptions.Add("1", MainWindow.gContentRestday);
					dayTypeCaptions.Add("2", MainWindow.gContentOffday);
					dayTypeCaptions.Add("3", MainWindow.gContentHoliday);
					_bPopulate = true;
				} else {
					// Indexing all four keys is safe here because the first branch always adds
					// them together.
					if (dayTypeCaptions["0"] != MainWindow.gContentWorkday || dayTypeCaptions["1"] != MainWindow.gContentRestday || dayTypeCaptions["2"] != MainWindow.gContentOffday || dayTypeCaptions["3"] != MainWindow.gContentHoliday) {
						_bPopulate = true;
					}
				}

				if (_bPopulate) {
					cboDayType.Items.Clear();
					// The first item is a "DayType" header, followed by workday, holiday, offday
					// and restday. Each Tag is "DayType" plus the key used in dayTypeCaptions (0
					// workday, 3 holiday, 2 offday, 1 restday), so the tag digit rather than the
					// list position identifies the type.
					List<ComboBoxEditItem> items = new List<ComboBoxEditItem>();
					ComboBoxEditItem itmDayType1        = new ComboBoxEditItem();
					itmDayType1.Content                 = AppLib.lib.clsFuncs.PopulateMultilangual("DayType");
					itmDayType1.Tag                     = "DayType";
					itmDayType1.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(itmDayType_MouseLeftButtonDown);
					items.Add(itmDayType1);

					ComboBoxEditItem itmDayType2        = AppLib.IngressLib.SystemSettings.StyleDef.AddDayTypeToComboBox(MainWindow.gContentWorkday, MainWindow.gColorWorkday, true);
					itmDayType2.Tag                     = "DayType0";
					itmDayType2.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(itmDayType_MouseLeftButtonDown);
					items.Add(itmDayType2);

					ComboBoxEditItem itmDayType3        = AppLib.IngressLib.SystemSettings.StyleDef.AddDayTypeToComboBox(MainWindow.gContentHoliday, MainWindow.gColorHoliday, true);
					itmDayType3.Tag                     = "DayType3";
					itmDayType3.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(itmDayType_MouseLeftButtonDown);
					items.Add(itmDayType3);

					ComboBoxEditItem itmDayType4        = AppLib.IngressLib.SystemSettings.StyleDef.AddDayTypeToComboBox(MainWindow.gContentOffday, MainWindow.gColorOffday, true);
					itmDayType4.Tag                     = "DayType2";
					itmDayType4.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(itmDayType_MouseLeftButtonDown);
					items.Add(itmDayType4);

					ComboBoxEditItem itmDayType5        = AppLib.IngressLib.SystemSettings.StyleDef.AddDayTypeToComboBox(MainWindow.gContentRestday, MainWindow.gColorRestday, true);
					itmDayType5.Tag                     = "DayType1";
					itmDayType5.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(itmDayType_MouseLeftButtonDown);
					items.Add(itmDayType5);
					
					cboDayType.ItemsSource				= items;
				}


			}
			catch (Exception ex) {
				// If this is reached partway through, the collections assigned before the failure
				// remain set, and the day-type combo is left as it was.
				AppLib.lib.clsFuncs.WriteErrorLog(InUS.SystemSettings.ModuleName, "PopulateComboBox", "", ex.ToString());
			}
		}
		#endregion

	}
}
