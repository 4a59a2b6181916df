/*
 * Builds and shows a user movement report inside the main window's inner layout panel. LoadUI
 * prepares the user, date and sort selectors and fills them from a UserMovementAnalysisReport
 * built for the current system user id. It then puts a reusable report viewer panel into the
 * layout. Generate copies the date range and sort choices into fields, and a BackgroundWorker runs
 * the query off the UI thread, pushing progress-bar steps back through the dispatcher. On
 * completion the rows are bound to an rUserMovement report in that viewer, and the current choices
 * are written back as a saved setting. A second button packs the same user and sort choices into a
 * scheduler row for a report options dialog.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.Data.reports;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.XtraReports.UI;

namespace Ingress.reports
{
	public partial class pnlReport_UserMovement : UserControl
	{
		/// <summary>
		/// Language the labels were last localized for. It starts empty, so the first LoadUI always
		/// relabels, and later calls relabel only when SystemSettings.LanguageCode has changed.
		/// </summary>
		private string _langCode = "";

		/// <summary>
		/// Sort column index taken from cboOrderBy at Generate time. The completion handler reads
		/// this copy, not the combo, so changing the combo while the worker runs does not alter the
		/// report being built.
		/// </summary>
		private int _orderBy = 0;

		/// <summary>
		/// Sort direction index, copied from cboDirection at Generate time for the same reason as
		/// _orderBy.
		/// </summary>
		private int _direction = 0;

		/// <summary>
		/// System user id set in LoadUI. It keys the loading of earlier choices, the saving of new
		/// ones and the existence check, so LoadUI must run before SaveSettings.
		/// </summary>
		private int _userid = 0;

		/// <summary>
		/// Reset to true on every Generate and set to false by the worker when the query returns no
		/// rows; it reaches the report as Report.HasData.
		/// </summary>
		private bool _HasData = true;

		/// <summary>
		/// Date range captured on the UI thread at Generate time so that the worker reads plain
		/// fields instead of DateSel.
		/// </summary>
		private DateTime _datStartDate;

		private DateTime _datEndDate;

		/// <summary>
		/// Viewer panel created once. LoadUI places it in the layout, and each completed run loads
		/// its new report into this same instance.
		/// </summary>
		private pnlReport pnl = new pnlReport();

		/// <summary>
		/// A single worker is reused for every run. Its handlers are detached before being attached
		/// again on each click, so repeated clicks never subscribe twice.
		/// </summary>
		private BackgroundWorker bw;

		public pnlReport_UserMovement()
		{
			bw = new BackgroundWorker();
			try
			{
				InitializeComponent();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Order matters here: the selectors are initialised and LoadList fills the sort combo
		/// before LoadPreviouslyEntered writes saved indexes into them. Any exception is caught and
		/// ignored, which also skips setting the layout caption and content.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadUI()
		{
			try
			{
				DateSel.RefreshLocalization();
				UserSel.init(false);
				SortOrderSel.init();
				// The progress row stays collapsed until Generate expands it to 40 pixels.
				fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);
				_userid = SystemSettings.SystemUserID;
				if (_langCode != SystemSettings.LanguageCode)
				{
					PopulateMultilangual();
					_langCode = SystemSettings.LanguageCode;
				}
				LoadList();
				LoadPreviouslyEntered();
				((BaseLayoutItem)MainWindow.layoutPanel_Inner).Caption = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970412));
				((ContentItem)MainWindow.layoutPanel_Inner).Content = pnl;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds the eight key/value entries for the sort combo, two of them taken from the system
		/// user id mode functions. The SelectedIndex values saved and restored elsewhere refer to
		/// positions in the list built from these entries, so inserting or reordering entries
		/// changes what stored indexes mean. A duplicate key makes Dictionary.Add throw, and the
		/// error is only logged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadList()
		{
			try
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				string systemUserIDModeLanguage = AppLib.Data.Function.GetSystemUserIDModeLanguage();
				string systemUserIDModeValue = AppLib.Data.Function.GetSystemUserIDModeValue();
				dictionary.Add(StringResources.StringResources.GetString2(970458), systemUserIDModeLanguage);
				dictionary.Add(StringResources.StringResources.GetString2(970488), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970518)));
				dictionary.Add(StringResources.StringResources.GetString2(970540), systemUserIDModeValue);
				dictionary.Add(StringResources.StringResources.GetString2(970566), StringResources.StringResources.GetString2(970592));
				dictionary.Add(StringResources.StringResources.GetString2(970612), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970650)));
				dictionary.Add(StringResources.StringResources.GetString2(970672), clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970710)));
				dictionary.Add(StringResources.StringResources.GetString2(970734), StringResources.StringResources.GetString2(970768));
				dictionary.Add(StringResources.StringResources.GetString2(970778), StringResources.StringResources.GetString2(970812));
				SortOrderSel.PopulateComboBox(dictionary);
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(970824), StringResources.StringResources.GetString2(970842), StringResources.StringResources.GetString2(970928), ex.ToString());
			}
		}

		/// <summary>
		/// Relabels the buttons for the current language. The user selector text is replaced only
		/// in all-users mode, so an explicit user selection keeps its display.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void PopulateMultilangual()
		{
			string text = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970980));
			if (UserSel.bAllUser)
			{
				UserSel.DisplayText(text);
			}
			btnGenerate.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(970992));
			btnAddToScheduler.Content = clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(971012));
		}

		/// <summary>
		/// Copies stored choices into the selectors. There is no catch here, so a failure
		/// propagates to LoadUI's handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadPreviouslyEntered()
		{
			UserMovementAnalysisReport userMovementAnalysisReport = new UserMovementAnalysisReport(_userid);
			UserSel.dtUser = userMovementAnalysisReport.dtUser;
			UserSel.bAllUser = userMovementAnalysisReport.bAllUser;
			((LookUpEditBase)SortOrderSel.cboOrderBy).SelectedIndex = userMovementAnalysisReport.CboOrderBy;
			((LookUpEditBase)SortOrderSel.cboDirection).SelectedIndex = userMovementAnalysisReport.CboDirection;
			// Date index 0 means an explicit range, so both stored date strings are parsed and
			// shown; any other index selects a preset range and the stored dates are ignored.
			// DateTime.Parse throws on text it cannot read.
			if (userMovementAnalysisReport.CboDateSelectedIndex == 0)
			{
				((LookUpEditBase)DateSel.cboDate).SelectedIndex = 0;
				DateSel.datStart.DisplayDate(DateTime.Parse(userMovementAnalysisReport.DateStart));
				DateSel.datEnd.DisplayDate(DateTime.Parse(userMovementAnalysisReport.DateEnd));
			}
			else
			{
				((LookUpEditBase)DateSel.cboDate).SelectedIndex = userMovementAnalysisReport.CboDateSelectedIndex;
			}
			// Runs after both dtUser and bAllUser are set, so the display reflects the restored
			// selection.
			UserSel.DisplayUser();
		}

		/// <summary>
		/// Packs the choices into one string in this order: date index, start date, end date, user
		/// list, order index, direction index. The fields are joined by resource separators. The
		/// string then replaces an existing stored setting for this user id, or is inserted if
		/// CheckReportExisted finds none.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SaveSettings()
		{
			string text = DateSel.GetCboDateSelectedIndex().ToString();
			string text2 = ((LookUpEditBase)SortOrderSel.cboOrderBy).SelectedIndex.ToString();
			string text3 = ((LookUpEditBase)SortOrderSel.cboDirection).SelectedIndex.ToString();
			DateTime dateTime = DateSel.datStart.DateTime;
			DateTime dateTime2 = DateSel.datEnd.DateTime;
			string text4 = string.Empty;
			if (UserSel.bAllUser)
			{
				text4 = StringResources.StringResources.GetString2(971036);
			}
			else
			{
				// Each selected row contributes its first column wrapped in a prefix and a suffix,
				// followed by a separator. For two rows that gives wrapped-first, separator,
				// wrapped-second, separator, and RemoveLastChar then trims one character from the
				// end.
				foreach (DataRow row in UserSel.dtUser.Rows)
				{
					string text5 = row[StringResources.StringResources.GetString2(971046)].ToString();
					string text6 = row[StringResources.StringResources.GetString2(971062)].ToString();
					string text7 = row[StringResources.StringResources.GetString2(971074)].ToString();
					string text8 = StringResources.StringResources.GetString2(971098) + text5 + StringResources.StringResources.GetString2(971104);
					text4 = text4 + text8 + StringResources.StringResources.GetString2(971110);
				}
				text4 = AppLib.lib.clsCommon.RemoveLastChar(text4, 1);
			}
			string text9 = text + StringResources.StringResources.GetString2(971116) + dateTime.ToString(StringResources.StringResources.GetString2(971122)) + StringResources.StringResources.GetString2(971146) + dateTime2.ToString(StringResources.StringResources.GetString2(971152)) + StringResources.StringResources.GetString2(971176) + text4 + StringResources.StringResources.GetString2(971182) + text2 + StringResources.StringResources.GetString2(971188) + text3;
			// The existence check decides between updating and inserting.
			if (AppLib.Data.Function.CheckReportExisted(_userid, StringResources.StringResources.GetString2(971194)))
			{
				AppLib.Data.Function.SaveReportSettingsSelectedField(_userid, text9, StringResources.StringResources.GetString2(971200));
			}
			else
			{
				AppLib.Data.Function.InsertReportSettingSelectedField(_userid, text9, StringResources.StringResources.GetString2(971206));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnGenerate_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Passing null removes any running animation on Value; otherwise the animated
				// value would override the reset to 0.
				prgBarGenerate.BeginAnimation(RangeBase.ValueProperty, null);
				prgBarGenerate.Value = 0.0;
				_datStartDate = DateSel.DateFrom_DateTime;
				_datEndDate = DateSel.DateTo_DateTime;
				_orderBy = ((LookUpEditBase)SortOrderSel.cboOrderBy).SelectedIndex;
				_direction = ((LookUpEditBase)SortOrderSel.cboDirection).SelectedIndex;
				_HasData = true;
				// A start date after the end date only shows a message. No busy state is set and
				// the worker does not start.
				if (_datStartDate > _datEndDate)
				{
					MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					fRowPrgBar.Height = new GridLength(40.0, GridUnitType.Pixel);
					AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10.0, 1.0);
					SetBusy(bBusy: true);
					AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50.0, 1.0);
					bw.DoWork -= bw_DoWork;
					bw.DoWork += bw_DoWork;
					bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
					bw.RunWorkerCompleted += bw_RunWorkerCompleted;
					// The buttons are disabled while busy, and this check also keeps
					// RunWorkerAsync from throwing InvalidOperationException if the worker is
					// still running.
					if (!bw.IsBusy)
					{
						bw.RunWorkerAsync();
					}
				}
			}
			catch (Exception ex)
			{
				MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
				clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(971260), StringResources.StringResources.GetString2(971278), StringResources.StringResources.GetString2(971366), ex.ToString());
				SetBusy(bBusy: false);
			}
		}

		/// <summary>
		/// Runs on a worker thread and sets that thread's culture first. Each UI update goes
		/// through a synchronous Dispatcher.Invoke, so the progress steps happen in order with the
		/// query.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bw_DoWork(object sender, DoWorkEventArgs e)
		{
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(StringResources.StringResources.GetString2(971430));
			Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(StringResources.StringResources.GetString2(971444));
			try
			{
				Application.Current.Dispatcher.Invoke(new Action(SetProgressLoading));
				// Queries with badge numbers included and finger details excluded for the chosen
				// users, department and dates.
				using (DataTable dataTable = AppLib.Data.Function.Report_GetUserMovement(UserSel.GetUser(), SystemSettings.UserRoleDepartment, SystemSettings.LanguageCode, _datStartDate, _datEndDate, bBadgeNumber: true, bFingerDetails: false))
				{
					// With zero rows the bar finishes and collapses, and a message is shown. The
					// table is still returned, so the completion handler builds a report with
					// HasData false.
					if (dataTable.Rows.Count <= 0)
					{
						Application.Current.Dispatcher.Invoke(new Action(SetProgressNoData));
						base.Dispatcher.Invoke((Action)delegate
						{
							MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
						});
						_HasData = false;
					}
					if (dataTable != null)
					{
						e.Result = dataTable;
					}
				}
			}
			catch (Exception ex)
			{
				base.Dispatcher.Invoke((Action)delegate
				{
					MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
					clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(2015752), StringResources.StringResources.GetString2(2015770), StringResources.StringResources.GetString2(2015836), ex.ToString());
				});
				// Setting Cancel makes RunWorkerCompletedEventArgs.Cancelled true, and reading
				// Result in that state would throw, so the completion handler checks Cancelled
				// first.
				e.Cancel = true;
			}
			// Reached on both the success path and the failure path.
			Application.Current.Dispatcher.Invoke(new Action(SetProgressFinishing));
		}

		/// <summary>
		/// Runs on the UI thread because the worker was created there. A cancelled run only clears
		/// the busy state.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (e.Cancelled)
				{
					SetBusy(bBusy: false);
					return;
				}
				// Layout direction follows the current language: both settings switch to Yes for
				// right-to-left languages.
				RightToLeft rightToLeft = RightToLeft.No;
				RightToLeftLayout rightToLeftLayout = RightToLeftLayout.No;
				if (clsFuncs.IsRightToLeftLanguage())
				{
					rightToLeft = RightToLeft.Yes;
					rightToLeftLayout = RightToLeftLayout.Yes;
				}
				AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100.0, 0.0);
				DataTable dataTable = (DataTable)e.Result;
				rUserMovement obj = new rUserMovement(new Report
				{
					iOrderBy = _orderBy,
					iDirection = _direction,
					sLanguageCode = SystemSettings.LanguageCode,
					sUserName = SystemSettings.SystemUserName,
					HasData = _HasData
				})
				{
					DataSource = dataTable,
					DataMember = StringResources.StringResources.GetString2(971458),
					RightToLeft = rightToLeft,
					RightToLeftLayout = rightToLeftLayout
				};
				// The report is handed to the viewer before CreateDocument(true) builds its pages
				// in the background.
				pnl.LoadUI(obj, "");
				obj.CreateDocument(true);
				// Settings are saved only after a report was built. A failure while saving lands
				// in the catch below and shows the no-record message.
				SaveSettings();
			}
			catch (Exception ex)
			{
				MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
				clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(971472), StringResources.StringResources.GetString2(971490), StringResources.StringResources.GetString2(971570), ex.ToString());
			}
			// Runs after both success and failure, so the progress row always collapses and the
			// buttons come back.
			fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);
			SetBusy(bBusy: false);
		}

		/// <summary>
		/// Fills row 0 of the scheduler template from GetAddReportScheduler, so that table must
		/// hold at least one row. It then opens wReportOptions modally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
		{
			string text = string.Empty;
			base.Cursor = Cursors.Wait;
			try
			{
				DataTable addReportScheduler = AppLib.Data.Function.GetAddReportScheduler();
				addReportScheduler.Rows[0][StringResources.StringResources.GetString2(971616)] = StringResources.StringResources.GetString2(971642);
				// In all-users mode the user field is left empty; otherwise it gets a list joined
				// the same way as in SaveSettings.
				if (UserSel.bAllUser)
				{
					addReportScheduler.Rows[0][StringResources.StringResources.GetString2(971648)] = "";
				}
				else
				{
					foreach (DataRow row in UserSel.dtUser.Rows)
					{
						string text2 = row[StringResources.StringResources.GetString2(971668)].ToString();
						string text3 = row[StringResources.StringResources.GetString2(971684)].ToString();
						string text4 = row[StringResources.StringResources.GetString2(971696)].ToString();
						string text5 = StringResources.StringResources.GetString2(971720) + text2 + StringResources.StringResources.GetString2(971726);
						text += text5 + StringResources.StringResources.GetString2(971732);
					}
					text = AppLib.lib.clsCommon.RemoveLastChar(text, 1);
					addReportScheduler.Rows[0][StringResources.StringResources.GetString2(971738)] = text;
				}
				addReportScheduler.Rows[0][StringResources.StringResources.GetString2(971758)] = ((LookUpEditBase)SortOrderSel.cboOrderBy).SelectedIndex.ToString();
				addReportScheduler.Rows[0][StringResources.StringResources.GetString2(971784)] = ((LookUpEditBase)SortOrderSel.cboDirection).SelectedIndex.ToString();
				wReportOptions reportOptions = new wReportOptions();
				reportOptions.LoadAddFromReport(addReportScheduler);
				reportOptions.LoadUI("");
				base.Cursor = Cursors.Arrow;
				bool? flag = reportOptions.ShowDialog();
				bool valueOrDefault = true;
				// ShowDialog returns a nullable bool, so the confirmation appears only when it is
				// true and the dialog reports ReloadData.
				if ((flag.GetValueOrDefault() == valueOrDefault) && flag.HasValue && reportOptions.ReloadData)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(971814)), MessageBoxImage.Asterisk);
				}
			}
			catch (Exception ex)
			{
				// The cursor is reset here too, because the normal path sets Arrow only once the
				// dialog has been prepared.
				base.Cursor = Cursors.Arrow;
				clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
			}
		}

		/// <summary>
		/// Toggles the global IsGenerateReport flag, the window cursor and both buttons together,
		/// so no second run or scheduler request can start mid-run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetBusy(bool bBusy)
		{
			System.Windows.Window window = System.Windows.Window.GetWindow(this);
			if (bBusy)
			{
				SystemSettings.IsGenerateReport = true;
				((System.Windows.Window)window).Cursor = Cursors.Wait;
				btnGenerate.IsEnabled = false;
				btnAddToScheduler.IsEnabled = false;
			}
			else
			{
				SystemSettings.IsGenerateReport = false;
				((System.Windows.Window)window).Cursor = Cursors.Arrow;
				btnGenerate.IsEnabled = true;
				btnAddToScheduler.IsEnabled = true;
			}
		}

		/// <summary>
		/// Progress targets through a run are 10 and 50 in the click handler, 80 here, 90 when the
		/// worker ends and 100 on completion or when no data is found.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProgressLoading()
		{
			AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80.0, 4.0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProgressNoData()
		{
			// The no-data path completes and collapses the bar itself, because the completion
			// handler's result only matters when a report is built.
			AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100.0, 0.0);
			fRowPrgBar.Height = new GridLength(0.0, GridUnitType.Pixel);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProgressFinishing()
		{
			AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 90.0, 1.0);
		}
	}
}
