/*
 * Shows remarks and their work codes in gridControl1 and lets the user change them in an edit mode
 * before saving. ShowPanel loads the remarks from the database. For each remark it builds a nested
 * table of per-user rate rows, from stored rates plus placeholder rows for users returned by
 * GetJobCostingUserIds, and binds everything through dtRemark. In edit mode, adding, editing,
 * importing and deleting only rebuild dtRemark from the grid's visible rows. Removals are queued
 * in deleteRemark and rate edits in dtEditedRateHour. Nothing reaches the database until Apply,
 * which runs DeleteRemarkFromDBAsync, then UpdateRemarkToDB, then ShowPanel; Cancel drops pending
 * grid changes by reloading. Most handlers catch exceptions and write them to the error log
 * instead of rethrowing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
	public partial class pnlRemark : UserControl
	{
		/// <summary>
		/// Whether the panel is in edit mode. Every toggle writes the same value to
		/// SystemSettings.IsEditState. The mouse, double-click and check-box handlers do nothing
		/// while it is false.
		/// </summary>
		private bool isEditMode;

		/// <summary>
		/// Chooses how EditSelectedRemark and IsWorkCodeUnique find the row being edited: true
		/// means the focused row, false means the first checked row. The double-click and
		/// focused-edit handlers set it to true.
		/// </summary>
		private bool isDoubleClickEdit;

		/// <summary>
		/// Name of the key last reported by KeyDown, cleared to empty by KeyUp.
		/// gridControl1_MouseDown reads it to decide whether a click inverts one row's check or
		/// copies the grid selection into the check column.
		/// </summary>
		private string pressedKey;

		/// <summary>
		/// Scratch text rebuilt before each attendance-log write. UpdateRemarkToDB also passes its
		/// latest value to SaveRemarkRates as the description logged for that row's rate changes.
		/// </summary>
		private string logDescription;

		/// <summary>
		/// Language code the captions were last loaded for. ShowPanel compares it with
		/// SystemSettings.LanguageCode so captions are reloaded only when the setting differs.
		/// </summary>
		private string languageCode;

		/// <summary>
		/// The table bound to gridControl1. Most edit operations build a fresh table from the
		/// grid's visible rows and rebind it rather than changing rows in place, so code holding an
		/// earlier reference sees stale data.
		/// </summary>
		public DataTable dtRemark;

		/// <summary>
		/// Remarks removed from the grid in edit mode but not yet from the database.
		/// DeleteCheckedRemarks appends to it and DeleteRemarkFromDBAsync works through it on
		/// Apply. btnEdit_Click recreates it empty with three columns each time it runs.
		/// </summary>
		public DataTable deleteRemark;

		/// <summary>
		/// Rate rows edited through winRate during the current edit session, carried from row to
		/// row. DeleteCheckedRemarks filters it, and UpdateRemarkToDB saves the rows whose work
		/// code matches a grid row.
		/// </summary>
		public DataTable dtEditedRateHour;

		/// <summary>
		/// Kept as a field so UpdateRemarkOK_Click and EditSelectedRemark can read the open
		/// dialog's text boxes and status after its OK button is pressed.
		/// </summary>
		private UpdateRemark updateRemarkWindow;

		/// <summary>
		/// Kept so TransferRemarkWindow_Closed can read the dialog's dtOldRemark once it has
		/// closed.
		/// </summary>
		private winTransferRemark transferRemarkWindow;

		/// <summary>
		/// Its dtNewRateHour is copied into dtEditedRateHour by btnEdit_Click, btnRate_Click,
		/// DeleteCheckedRemarks and UpdateRemarkToDB, and is replaced by DeleteCheckedRemarks.
		/// </summary>
		private winRate rateWindow;

		/// <summary>
		/// ImportRemark_Click reads the checked rows of this dialog's grdRemark and its source
		/// table.
		/// </summary>
		private winImportRemark importRemarkWindow;

		/// <summary>
		/// ImportWorkcode_Click reads DataWorkcode from this dialog.
		/// </summary>
		private winImportWorkcode importWorkcodeWindow;

		/// <summary>
		/// Matches the signature of DependencyObject.SetValue, so UpdateRemarkToDB can set the
		/// progress bar's value through Dispatcher.Invoke with an explicit priority.
		/// </summary>
		private delegate void SetValueDelegate(DependencyProperty dp, object value);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public pnlRemark()
		{
			// Fields get their start values before InitializeComponent builds the XAML tree, so
			// the panel starts in view mode with no key held and no cached language.
			this.isEditMode = false;
			this.isDoubleClickEdit = false;
			this.pressedKey = string.Empty;
			this.logDescription = string.Empty;
			this.languageCode = string.Empty;
			this.InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PopulateMultilingual()
		{
			// Each caption key passes through clsFuncs.PopulateMultilangual and the returned text
			// is assigned. The panel's own caption lives on MainWindow.remarkPanel, not on this
			// control.
			MainWindow.remarkPanel.Caption = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490130));
			this.grcNo.Header = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490150));
			this.grcRemark.Header = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490158));
			this.grcWorkCode.Header = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490184));
			// The rate column gets an empty header rather than a looked-up caption.
			this.grcRate.Header = string.Empty;
			this.btnEdit.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490204));
			this.btnCancel.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490216));
			this.btnApply.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490232));
			this.btnAdd.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490246));
			this.btnDelete.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490256));
			this.btnUpload.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490274));
			this.btnDownload.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490290));
			this.btnImport.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490310));
			this.btnImportFromFile.Content = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490326));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowPanel()
		{
			// The grid table is rebuilt from scratch on every load with eight columns.
			// FillRemarkRow writes them by position 0 to 7 and the sort below reads position 3, so
			// any change to the order here must be matched in both places.
			this.dtRemark = new DataTable();
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490354), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490362), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490382), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490398), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490418), typeof(bool));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490432), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490452), typeof(DataTable));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490468), typeof(string));
			// Schema for the per-remark rate tables: ten columns, of which the eighth and ninth
			// are computed from DataColumn expressions. GetRemarkRateTable sorts by positions 8
			// and 3, or 7 and 2, so these positions form part of that contract.
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490484), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490492), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490508), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490524), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490548), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490560), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490580), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490600), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490626));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490652), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490678));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490712), typeof(int));
			// Two empty clones of that schema: one for rate rows stored in the database, one for a
			// placeholder row per user. GetRemarkRateTable merges the two separately for each
			// remark.
			DataTable dtRemarkRateUser = new DataTable();
			DataTable dtNoRateUser = new DataTable();
			dtRemarkRateUser = dataTable.Clone();
			dtNoRateUser = dataTable.Clone();
			try
			{
				// Captions are reloaded only when the configured language differs from the cached
				// code, which is updated straight after the reload.
				if (this.languageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
				{
					this.PopulateMultilingual();
					this.languageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
				}
				// Edit mode is offered when the user may add, edit or remove remarks; any one of
				// the three privileges is enough.
				this.btnEdit.IsEnabled = (AppLib.IngressLib.UserPrivilege.Attendance.AddRemark || AppLib.IngressLib.UserPrivilege.Attendance.EditRemark || AppLib.IngressLib.UserPrivilege.Attendance.RemoveRemark);
				this.scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
				this.scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
				// Unbinding first means the grid does not show the old table while dtRemark is
				// being replaced.
				this.gridControl1.ItemsSource = null;
				// clsSQL.Remark_Get supplies the remark rows. Each one becomes one grid row in the
				// parallel step below.
				using (DataTable dataTable4 = clsSQL.Remark_Get())
				{
					// Rates and users are loaded only when GetJobCostingUserIds returns a
					// non-empty list. Otherwise both helper tables stay empty and every remark
					// gets a rate table with no rows.
					string text = this.GetJobCostingUserIds();
					if (!string.IsNullOrEmpty(text))
					{
						using (DataTable dataTable5 = Function.Remark_Rate_Get(text))
						{
							// Each stored rate row is copied into the shared schema. A value that
							// is null, empty or whitespace in one column becomes string.Empty, so
							// later comparisons and sorts see a plain empty string.
							if (dataTable5 != null && dataTable5.Rows.Count > 0)
							{
								foreach (DataRow dataRow in dataTable5.Rows)
								{
									DataRow dataRow2 = dtRemarkRateUser.NewRow();
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490732)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490740)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490758)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490774)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490804)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490820)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490836)] = (string.IsNullOrWhiteSpace(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490860)].ToString()) ? string.Empty : dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490884)].ToString());
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490908)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490920)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490932)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490952)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490974)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1490994)];
									dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491006)] = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491026)];
									dtRemarkRateUser.Rows.Add(dataRow2);
								}
							}
						}
						// Every listed user gets a placeholder row. It holds zero in the second
						// and last columns, an empty string in another column, and a value built
						// by Function.GetNameOrder from two source columns. GetRemarkRateTable
						// keeps these rows only for users with no stored rate for the remark.
						using (DataTable dataTable6 = clsSQL.User_Get(text))
						{
							if (dataTable6 != null && dataTable6.Rows.Count > 0)
							{
								foreach (DataRow dataRow3 in dataTable6.Rows)
								{
									DataRow dataRow4 = dtNoRateUser.NewRow();
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491046)] = dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491054)];
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491072)] = 0;
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491088)] = dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491104)];
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491120)] = (string.IsNullOrWhiteSpace(dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491144)].ToString()) ? string.Empty : dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491168)].ToString());
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491192)] = Function.GetNameOrder(dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491204)].ToString(), dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491216)].ToString());
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491236)] = dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491256)];
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491278)] = string.Empty;
									dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491298)] = 0;
									dtNoRateUser.Rows.Add(dataRow4);
								}
							}
						}
					}
					// The remark rows are built in parallel. clonedtRemark is a one-row template:
					// Rows.Add with an empty array adds a row of default values. Each iteration
					// copies the whole table, so every remark writes into its own row object and
					// not into the shared template.
					object objlock = new object();
					DataTable clonedtRemark = this.dtRemark.Copy();
					IEnumerable<DataRow> ienumFinalRemark = this.dtRemark.Copy().AsEnumerable();
					clonedtRemark.Rows.Add(Array.Empty<object>());
					// objlock guards ienumFinalRemark, which every worker reassigns. Without the
					// lock two Concat assignments can interleave and one remark's row is lost.
					// Concat is lazy, so the chain is only walked when it is sorted below.
					Parallel.ForEach<DataRow>(dataTable4.AsEnumerable(), delegate(DataRow enumRow)
					{
						DataRow dataRow5 = enumRow;
						// The remark's id, read from the source row, selects which stored rate
						// rows belong to this remark.
						int num = clsCommon.ToInt(dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038754)]);
						DataTable dataTable7 = this.GetRemarkRateTable(num, dtRemarkRateUser, dtNoRateUser);
						IEnumerable<DataRow> ienumdtRemark = clonedtRemark.Copy().AsEnumerable();
						IEnumerable<DataRow> enumerable = this.FillRemarkRow(ienumdtRemark, dataRow5, dataTable7);
						lock (objlock)
						{
							ienumFinalRemark = ienumFinalRemark.Concat(enumerable);
						}
					});
					// Parallel completion order is arbitrary, so the rows are sorted again: first
					// by the length of column 3, then by its text. Shorter strings come first,
					// which gives numeric order for digit-only values: "9", "10", "2" become "2",
					// "9", "10".
					IOrderedEnumerable<DataRow> ioenum = from d in ienumFinalRemark
						orderby d[3].ToString().Length, d[3]
						select d;
					// CopyToDataTable throws on an empty sequence, so with no remark rows dtRemark
					// keeps the empty eight-column table.
					if (ienumFinalRemark.Any<DataRow>())
					{
						this.dtRemark = ioenum.CopyToDataTable<DataRow>();
					}
				}
				// The binding happens after the using block, so the grid also gets the empty table
				// when no remarks exist. A failure earlier in the try leaves ItemsSource null.
				this.gridControl1.ItemsSource = this.dtRemark;
				// The header check box starts cleared on every load, matching the new rows, which
				// all start unchecked.
				this.SetViewHeaderChecked(false);
				// Without the matching privilege, upload and download are hidden rather than
				// disabled, while Add is disabled rather than hidden.
				this.btnUpload.Visibility = (AppLib.IngressLib.UserPrivilege.Attendance.UploadRemark ? Visibility.Visible : Visibility.Hidden);
				this.btnDownload.Visibility = (AppLib.IngressLib.UserPrivilege.Attendance.DownloadRemark ? Visibility.Visible : Visibility.Hidden);
				this.btnAdd.IsEnabled = AppLib.IngressLib.UserPrivilege.Attendance.AddRemark;
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491318), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491364), ex.ToString());
			}
		}

		/// <summary>
		/// Resolves a user list through three chained queries: values from Schedule_GetJobCosting,
		/// then rows from Roster_GetScheduleExisted for that list, then rows from Roster_GetUser
		/// for the second list. Each step runs only when the one before produced text, so an empty
		/// result at any step returns string.Empty. An exception is logged and the text built so
		/// far is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetJobCostingUserIds()
		{
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			try
			{
				using (DataTable dataTable = clsSQL.Schedule_GetJobCosting())
				{
					if (dataTable != null && dataTable.Rows.Count > 0)
					{
						for (int i = 0; i < dataTable.Rows.Count; i++)
						{
							// Each value is followed by a separator string. After the loop, Remove
							// cuts the last two characters, dropping the tail left after the final
							// value before the list goes into the next query.
							text = text + dataTable.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491414)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491438);
						}
					}
					if (!string.IsNullOrEmpty(text))
					{
						text = text.Remove(text.Length - 2);
					}
				}
				if (!string.IsNullOrEmpty(text))
				{
					using (DataTable dataTable2 = clsSQL.Roster_GetScheduleExisted(text))
					{
						if (dataTable2 != null && dataTable2.Rows.Count > 0)
						{
							for (int i = 0; i < dataTable2.Rows.Count; i++)
							{
								// Same join-and-trim pattern, this time over the rows that
								// Roster_GetScheduleExisted returned.
								text2 = text2 + dataTable2.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491446)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491466);
							}
						}
						if (!string.IsNullOrEmpty(text2))
						{
							text2 = text2.Remove(text2.Length - 2);
						}
					}
				}
				if (!string.IsNullOrEmpty(text2))
				{
					using (DataTable dataTable3 = clsSQL.Roster_GetUser(text2))
					{
						if (dataTable3 != null && dataTable3.Rows.Count > 0)
						{
							for (int i = 0; i < dataTable3.Rows.Count; i++)
							{
								// Unlike the two lists above, each user value is wrapped between a
								// prefix and a suffix string. This wrapped form is what ShowPanel,
								// AddRemark and AddRemarksFromWorkcode pass to
								// Function.Remark_Rate_Get and clsSQL.User_Get.
								text3 = string.Concat(new string[]
								{
									text3,
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491474),
									dataTable3.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491480)].ToString(),
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491496)
								});
							}
						}
						if (!string.IsNullOrEmpty(text3))
						{
							// Same trim of the last two characters as for the two lists above.
							text3 = text3.Remove(text3.Length - 2);
						}
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491506), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491552), ex.ToString());
			}
			return text3;
		}

		/// <summary>
		/// Builds one remark's rate table from the stored rate rows for iRemark plus a placeholder
		/// row for each user who has none, sorted by user. It starts as an empty clone of the
		/// placeholder schema, so a remark with no users still gets a table with the right columns,
		/// and it falls back to that clone after a logged error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private DataTable GetRemarkRateTable(int iRemark, DataTable dtRemarkRateUser, DataTable dtNoRateUser)
		{
			DataTable dataTable = new DataTable();
			dataTable = dtNoRateUser.Clone();
			try
			{
				// Stored rate rows for this remark, matched on an int column.
				EnumerableRowCollection<DataRow> enumerableRowCollection = from dt in dtRemarkRateUser.AsEnumerable()
					where dt.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038858)).Equals(iRemark)
					select dt;
				// A left outer join on a string key, filtered to x == null, keeps only the
				// placeholder users with no stored row for this remark, so no user appears twice.
				// Example: users A, B and C with a stored row for B give placeholders for A and C.
				var ienumFinalRemark = from d1 in dtNoRateUser.AsEnumerable()
					join d2 in enumerableRowCollection on d1.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038774)) equals d2.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038790)) into j
					from x in j.DefaultIfEmpty<DataRow>()
					where x == null
					select new {
						r1 = d1
					};
				IEnumerable<DataRow> enumerable = from d1 in ienumFinalRemark
					select d1.r1;
				// Placeholders come first and stored rows after; the sort below sets the final
				// order.
				IEnumerable<DataRow> enumerable2 = enumerable.Concat(enumerableRowCollection);
				IOrderedEnumerable<DataRow> ioenum;
				// The user-id mode picks the sort keys: numeric ids sort by computed column 8 and
				// then column 3, other modes by computed column 7 and then column 2.
				if (AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.Numeric)
				{
					ioenum = from d in enumerable2
						orderby d[8], d[3]
						select d;
				}
				else
				{
					ioenum = from d in enumerable2
						orderby d[7], d[2]
						select d;
				}
				// CopyToDataTable throws on an empty sequence, so the empty clone is kept when no
				// rows exist.
				if (ioenum.Any<DataRow>())
				{
					dataTable = ioenum.CopyToDataTable<DataRow>();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491606), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491656), ex.ToString());
			}
			return dataTable;
		}

		/// <summary>
		/// Writes the eight grid columns of the first row of ienumdtRemark by position and returns
		/// the same sequence, giving the caller a one-row sequence ready to concatenate.
		/// ElementAtOrDefault(0) yields null on an empty sequence, so the sequence passed in must
		/// already hold one row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEnumerable<DataRow> FillRemarkRow(IEnumerable<DataRow> ienumdtRemark, DataRow remarkRow, DataTable dtRate)
		{
			ienumdtRemark.ElementAtOrDefault(0)[0] = remarkRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491710)];
			ienumdtRemark.ElementAtOrDefault(0)[1] = clsCommon.ToInt(remarkRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491730)].ToString());
			ienumdtRemark.ElementAtOrDefault(0)[2] = remarkRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491750)].ToString();
			ienumdtRemark.ElementAtOrDefault(0)[3] = remarkRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491766)].ToString();
			// Column 4 is the check column used for selection and deletion; new rows start
			// unchecked.
			ienumdtRemark.ElementAtOrDefault(0)[4] = false;
			// Column 5 gets a fixed string, and column 6 holds this remark's own rate table
			// object.
			ienumdtRemark.ElementAtOrDefault(0)[5] = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491786);
			ienumdtRemark.ElementAtOrDefault(0)[6] = dtRate;
			ienumdtRemark.ElementAtOrDefault(0)[7] = remarkRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491806)].ToString();
			return ienumdtRemark;
		}

		/// <summary>
		/// Toggles between view and edit mode, mirroring the state into IsEditState. It also starts
		/// a fresh edit session: deleteRemark is emptied, and dtEditedRateHour is taken from a
		/// newly created winRate, which is closed without being shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnEdit_Click(object sender, RoutedEventArgs e)
		{
			if (this.isEditMode)
			{
				this.EnabledController(false);
				this.isEditMode = false;
				AppLib.IngressLib.SystemSettings.IsEditState = false;
			}
			else
			{
				this.EnabledController(true);
				this.isEditMode = true;
				AppLib.IngressLib.SystemSettings.IsEditState = true;
			}
			// The three columns, an int and two strings, match the rows that DeleteCheckedRemarks
			// appends and the three fields that DeleteRemarkFromDBAsync reads.
			this.deleteRemark = new DataTable();
			this.deleteRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491822), typeof(int));
			this.deleteRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491830), typeof(string));
			this.deleteRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491850), typeof(string));
			this.rateWindow = new winRate();
			this.rateWindow.dtNewRateHour = null;
			this.dtEditedRateHour = this.rateWindow.dtNewRateHour.Copy();
			this.rateWindow.Close();
		}

		/// <summary>
		/// Flips the mode the same way btnEdit_Click does, then reloads from the database through
		/// ShowPanel, which throws away rows added, edited or removed in dtRemark. deleteRemark and
		/// dtEditedRateHour keep their contents until the next btnEdit_Click resets them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (this.isEditMode)
			{
				this.EnabledController(false);
				this.isEditMode = false;
				AppLib.IngressLib.SystemSettings.IsEditState = false;
			}
			else
			{
				this.EnabledController(true);
				this.isEditMode = true;
				AppLib.IngressLib.SystemSettings.IsEditState = true;
			}
			// When MainWindow.IsServerConfigurationChange returns true, the reload is skipped
			// although the mode has already been flipped.
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			this.ShowPanel();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private async void btnApply_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			// The cursor is reset after the catch block, so it returns to the arrow even when one
			// of the steps throws.
			this.Cursor = Cursors.Wait;
			try
			{
				// The deletions, including the cloud calls, finish before UpdateRemarkToDB and
				// ShowPanel run.
				await this.DeleteRemarkFromDBAsync();
				// UpdateRemarkToDB also leaves edit mode. ShowPanel then rebuilds the grid from
				// the database, so it shows what the database now holds.
				this.UpdateRemarkToDB();
				this.ShowPanel();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491866), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491922), ex.ToString());
			}
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Opens UpdateRemark with an empty remark and work code and a status string.
		/// UpdateRemarkOK_Click later compares that string to decide between adding a row and
		/// editing one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			try
			{
				this.updateRemarkWindow = new UpdateRemark("", "", Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491980));
				// Removing the handler before adding it keeps one subscription on btnOK, so a
				// click runs UpdateRemarkOK_Click once.
				this.updateRemarkWindow.btnOK.Click -= this.UpdateRemarkOK_Click;
				this.updateRemarkWindow.btnOK.Click += this.UpdateRemarkOK_Click;
				// ShowDialog blocks until the dialog closes. UpdateRemarkOK_Click closes it only
				// when the input passes validation.
				this.updateRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1491990), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492042), ex.ToString());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EditFocusedRemark_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			int num = 0;
			string text = string.Empty;
			string text2 = string.Empty;
			try
			{
				if (!this.isEditMode)
				{
					return;
				}
				num = this.gridControl1.View.FocusedRowHandle;
				// Setting this makes EditSelectedRemark and IsWorkCodeUnique use the focused row
				// instead of the checked row.
				this.isDoubleClickEdit = true;
				// The two cells read here pre-fill the dialog. A null cell makes ToString throw,
				// and the error is logged without the dialog opening.
				text = this.gridControl1.GetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492096)).ToString();
				text2 = this.gridControl1.GetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492116)).ToString();
				this.updateRemarkWindow = new UpdateRemark(text, text2, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492132));
				this.updateRemarkWindow.btnOK.Click -= this.UpdateRemarkOK_Click;
				this.updateRemarkWindow.btnOK.Click += this.UpdateRemarkOK_Click;
				this.updateRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492152), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492210), ex.ToString());
			}
		}

		/// <summary>
		/// Deletion only rebuilds the grid and queues the checked rows in deleteRemark; the
		/// database changes later, on Apply.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			try
			{
				this.DeleteCheckedRemarks();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492280), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492338), ex.ToString());
			}
		}

		/// <summary>
		/// Validates the dialog in a fixed order, showing one message per failure and leaving the
		/// dialog open. Both fields must be non-blank after trimming, clsCommon.ToInt must turn the
		/// work code into something other than 0, and IsWorkCodeUnique must accept it. Input that
		/// passes is added as a new row or written into the edited row, depending on the dialog's
		/// status, and the dialog then closes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateRemarkOK_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			try
			{
				// Blank checks run before the numeric check, so an empty work code shows the
				// blank-field message, not the zero message.
				if (this.updateRemarkWindow.txtRemark.Text.Trim() == "" || this.updateRemarkWindow.txtWorkCode.Text.Trim() == "")
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492398)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (clsCommon.ToInt(this.updateRemarkWindow.txtWorkCode.Text.Trim()) == 0)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492430)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!this.IsWorkCodeUnique(this.updateRemarkWindow.txtWorkCode.Text.Trim()))
				{
					// Uniqueness is checked against the grid only, not the database, with the rows
					// picked by isDoubleClickEdit.
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492448)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					// A status matching neither string still closes the dialog, without changing
					// the grid.
					string text = this.updateRemarkWindow.status;
					if (text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492478))
					{
						// Both values are trimmed before they reach the grid, the same as the
						// values tested above.
						this.AddRemark(this.updateRemarkWindow.txtWorkCode.Text.Trim(), this.updateRemarkWindow.txtRemark.Text.Trim());
					}
					else if (text == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492488))
					{
						this.EditSelectedRemark();
					}
					this.updateRemarkWindow.Close();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492508), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492558), ex.ToString());
			}
		}

		/// <summary>
		/// Passes the current dtRemark to winTransferRemark with a mode string. Unlike download,
		/// the grid is not rebuilt after the dialog closes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnUpload_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.transferRemarkWindow = new winTransferRemark();
				this.transferRemarkWindow.LoadUI(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492622), this.dtRemark);
				this.transferRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492638), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492696), ex.ToString());
			}
		}

		/// <summary>
		/// Same dialog with a different mode string. Here the Closed event rebuilds the grid from
		/// the dialog's result in TransferRemarkWindow_Closed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnDownload_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.transferRemarkWindow = new winTransferRemark();
				// Same unsubscribe-then-subscribe pattern as for btnOK, keeping one Closed handler
				// on the window.
				this.transferRemarkWindow.Closed -= this.TransferRemarkWindow_Closed;
				this.transferRemarkWindow.Closed += this.TransferRemarkWindow_Closed;
				this.transferRemarkWindow.LoadUI(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492756), this.dtRemark);
				this.transferRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492776), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492838), ex.ToString());
			}
		}

		/// <summary>
		/// Rebuilds dtRemark from the rows the transfer dialog left in dtOldRemark. A row flagged
		/// true in the dialog is built from the dialog's own values. An unflagged row is looked up
		/// in a snapshot of the previous grid table and copied from there, and is dropped when no
		/// match exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TransferRemarkWindow_Closed(object sender, EventArgs e)
		{
			// The snapshot is taken before dtRemark is replaced, because the unflagged branch
			// reads the old values from it.
			DataTable dataTable = this.dtRemark.Clone();
			foreach (DataRow dataRow in this.dtRemark.Rows)
			{
				dataTable.ImportRow(dataRow);
			}
			this.dtRemark = new DataTable();
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492902), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492910), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492930), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492946), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492966), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492982), typeof(bool));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1492996), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493016), typeof(DataTable));
			// num advances for every dialog row, dropped ones included, so stored numbers can have
			// gaps: if the second of three rows finds no match, the kept rows get 1 and 3.
			int num = 1;
			foreach (DataRow dataRow2 in this.transferRemarkWindow.dtOldRemark.Rows)
			{
				if (clsCommon.ToBoolean(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493032)].ToString()))
				{
					DataRow dataRow3 = this.dtRemark.NewRow();
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493046)] = num;
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493054)] = clsCommon.ToInt(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493074)].ToString());
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493094)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493110)].ToString();
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493126)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493146)].ToString();
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493166)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493182)].ToString();
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493198)] = false;
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493212)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493232)].ToString();
					dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493252)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493268)];
					this.dtRemark.Rows.Add(dataRow3);
				}
				else
				{
					// The Select filter is built by joining a prefix, the row's value and a
					// suffix. Only the first matching row is copied.
					DataRow[] array = dataTable.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493284) + dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493312)].ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493332));
					if (array.Length != 0)
					{
						DataRow dataRow4 = this.dtRemark.NewRow();
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493338)] = num;
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493346)] = clsCommon.ToInt(array[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493366)].ToString());
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493386)] = array[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493402)].ToString();
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493418)] = array[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493438)].ToString();
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493458)] = false;
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493472)] = array[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493492)].ToString();
						dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493512)] = array[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493528)];
						this.dtRemark.Rows.Add(dataRow4);
					}
				}
				num++;
			}
			// Rebinding, clearing the selection and resetting the header check keep the check
			// column in step with the new rows, which all start unchecked.
			this.gridControl1.ItemsSource = this.dtRemark;
			this.gridControl1.UnselectAll();
			this.SetViewHeaderChecked(false);
		}

		/// <summary>
		/// Gives winImportRemark the table currently bound to the grid and the pending deletions.
		/// ImportRemark_Click does the work when the dialog's import button is pressed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnImport_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			this.Cursor = Cursors.Wait;
			try
			{
				DataTable dataTable = this.gridControl1.ItemsSource as DataTable;
				this.importRemarkWindow = new winImportRemark(dataTable, this.deleteRemark);
				this.importRemarkWindow.btnImport.Click -= this.ImportRemark_Click;
				this.importRemarkWindow.btnImport.Click += this.ImportRemark_Click;
				this.importRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493544), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493602), ex.ToString());
			}
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Applies the import dialog in two passes. First, every checked row is checked and
		/// collected into a four-column table; an empty value, or more than 100 rows in total,
		/// stops the pass with a message. Next, dialog rows whose bool column is false and whose
		/// value matches a grid row are removed from the grid. Finally, if something was checked
		/// and nothing stopped the first pass, each collected row not already in the grid is added
		/// through AddRemark.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImportRemark_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				DataTable dataTable = new DataTable();
				dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493662), typeof(int));
				dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493670), typeof(int));
				dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493690), typeof(string));
				dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493706), typeof(bool));
				int num = 0;
				int num2 = 0;
				bool flag = false;
				bool flag2 = false;
				bool flag3 = false;
				bool flag4 = false;
				string text = string.Empty;
				string text2 = string.Empty;
				// num is the grid's current row count, the base for the 100-row limit.
				num = this.gridControl1.VisibleRowCount;
				for (int i = 0; i < this.importRemarkWindow.grdRemark.VisibleRowCount; i++)
				{
					int rowHandleByVisibleIndex = this.importRemarkWindow.grdRemark.GetRowHandleByVisibleIndex(i);
					if (!this.importRemarkWindow.grdRemark.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						// flag3 records that at least one row was checked, even when that row
						// later fails a check.
						bool flag5 = clsCommon.ToBoolean(this.importRemarkWindow.grdRemark.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493720)));
						if (flag5)
						{
							flag3 = true;
							if (this.importRemarkWindow.grdRemark.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493734)).ToString() != "")
							{
								DataRow dataRow = dataTable.NewRow();
								// Collected rows are numbered from 1 in the order they are
								// visited.
								dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493750)] = dataTable.Rows.Count + 1;
								dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493758)] = Convert.ToInt32(this.importRemarkWindow.grdRemark.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493778)));
								dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493798)] = this.importRemarkWindow.grdRemark.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493814)).ToString();
								dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493830)] = clsCommon.ToBoolean(this.importRemarkWindow.grdRemark.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493844)));
								dataTable.Rows.Add(dataRow);
								num2++;
								// The limit counts grid rows plus rows collected so far. With 98
								// grid rows, the third collected row gives 3 + 98 = 101, which
								// stops the import with a message. flag then blocks the adding
								// step and the no-selection message below.
								if (num2 + num > 100)
								{
									MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493858)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
									flag = true;
									break;
								}
							}
							else
							{
								// A checked row with an empty value also stops the whole pass, and
								// rows collected before it are not added.
								MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493890)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
								flag = true;
								break;
							}
						}
					}
				}
				// This pass reads the dialog's whole source table, checked or not, and runs
				// whether or not the first pass stopped early. Each matching grid row is removed
				// through RemoveRemarkRow, at most one per dialog row because of the break.
				using (DataTable dataTable2 = this.importRemarkWindow.grdRemark.ItemsSource as DataTable)
				{
					foreach (DataRow dataRow2 in dataTable2.Rows)
					{
						text = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493938)].ToString();
						text2 = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493958)].ToString();
						flag4 = clsCommon.ToBoolean(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493974)]);
						for (int j = 0; j < this.gridControl1.VisibleRowCount; j++)
						{
							if (!flag4 && text == this.gridControl1.GetCellValue(j, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1493988)).ToString())
							{
								this.RemoveRemarkRow(text, text2);
								break;
							}
						}
					}
				}
				if (flag3 && !flag)
				{
					// A collected row whose value already appears in the grid is skipped, so the
					// same value is added once. Each AddRemark call rebuilds the whole grid table
					// and checks the 100-row limit again.
					using (DataTable dataTable3 = dataTable)
					{
						foreach (DataRow dataRow3 in dataTable3.Rows)
						{
							flag2 = false;
							text = dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494008)].ToString();
							text2 = dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494028)].ToString();
							for (int k = 0; k < this.gridControl1.VisibleRowCount; k++)
							{
								if (text == this.gridControl1.GetCellValue(k, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494044)).ToString())
								{
									flag2 = true;
									break;
								}
							}
							if (!flag2)
							{
								this.AddRemark(text, text2);
							}
						}
					}
					// The dialog closes only on this path. After a stop, or when nothing was
					// checked, it stays open.
					this.importRemarkWindow.Close();
				}
				// With nothing checked and no stop, the user gets a message instead of a change.
				if (!flag3 && !flag)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494064)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494128), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494202), ex.ToString());
			}
		}

		/// <summary>
		/// For one column, the shown text is the row handle plus one, so the number follows the
		/// row's handle rather than the stored value: handle 0 shows "1".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494254))
			{
				e.DisplayText = (e.RowHandle + 1).ToString();
			}
		}

		/// <summary>
		/// In edit mode, a click while a key is held changes the checks. For one pair of key names
		/// the focused row's check is inverted. For another pair all checks are cleared and then
		/// set on the grid's selected rows, so the check column copies the selection. Without a
		/// held key, only the header check and the delete button are refreshed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!this.isEditMode)
			{
				return;
			}
			try
			{
				if (this.pressedKey != "")
				{
					// BeginDataUpdate and EndDataUpdate wrap the changes so the grid refreshes
					// once, not once per cell.
					this.gridControl1.BeginDataUpdate();
					bool flag = clsCommon.ToBoolean(this.gridControl1.GetFocusedRowCellValue(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494262)));
					if (this.pressedKey == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494276) || this.pressedKey == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494296))
					{
						this.gridControl1.SetFocusedRowCellValue(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494318), !flag);
					}
					else if (this.pressedKey == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494332) || this.pressedKey == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494354))
					{
						// Group rows are skipped because they have no check cell to clear.
						for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
						{
							int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
							if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
							{
								this.gridControl1.SetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494378), false);
							}
						}
						// SelectedItems holds DataRowView objects because the grid is bound to a
						// DataTable, so writing through them updates the bound rows.
						foreach (DataRowView dataRowView in ((IEnumerable)this.gridControl1.SelectedItems))
						{
							dataRowView[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494392)] = true;
						}
					}
					this.gridControl1.EndDataUpdate();
				}
				this.SetViewFlag();
				this.UpdateDeleteButtonState();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494406), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494478), ex.ToString());
			}
		}

		/// <summary>
		/// Stores the key name that Key.ToString() gives. Any key counts, and the value lasts until
		/// the next key release.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_KeyDown(object sender, KeyEventArgs e)
		{
			this.pressedKey = e.Key.ToString();
		}

		/// <summary>
		/// Any key release clears the value, so releasing a second key also clears a key that is
		/// still held.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_KeyUp(object sender, KeyEventArgs e)
		{
			this.pressedKey = "";
		}

		/// <summary>
		/// Opens the edit dialog for the double-clicked row. The user needs the edit privilege and
		/// the panel must be in edit mode. isDoubleClickEdit is set, so validation and the later
		/// edit use the focused row rather than the checked rows.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			if (!AppLib.IngressLib.UserPrivilege.Attendance.EditRemark)
			{
				return;
			}
			int num = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
			// A negative handle means the click was not on a data row, and the handler ends there.
			if (num < 0 || !this.isEditMode)
			{
				return;
			}
			string text = string.Empty;
			string text2 = string.Empty;
			try
			{
				this.isDoubleClickEdit = true;
				text = this.gridControl1.GetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494540)).ToString();
				text2 = this.gridControl1.GetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494560)).ToString();
				this.updateRemarkWindow = new UpdateRemark(text, text2, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494576));
				this.updateRemarkWindow.btnOK.Click -= this.UpdateRemarkOK_Click;
				this.updateRemarkWindow.btnOK.Click += this.UpdateRemarkOK_Click;
				this.updateRemarkWindow.ShowDialog();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494596), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494682), ex.ToString());
			}
		}

		/// <summary>
		/// For one column, sorting uses TreeViewHelpers.ControlInvoker.CompareAlphanumeric on the
		/// text of both values instead of the grid's default comparison. Handled must be true for
		/// the grid to take e.Result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			if (e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494764))
			{
				e.Handled = true;
				e.Result = TreeViewHelpers.ControlInvoker.CompareAlphanumeric(e.Value1.ToString(), e.Value2.ToString());
			}
		}

		/// <summary>
		/// A click on a row check box refreshes the header check and the delete button, only in
		/// edit mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void chkSelect_Click(object sender, RoutedEventArgs e)
		{
			if (this.isEditMode)
			{
				this.SetViewFlag();
				this.UpdateDeleteButtonState();
			}
		}

		/// <summary>
		/// Opens winRate for the row whose rate button was clicked. The dialog is editable only in
		/// edit mode and with EditRemarkRateHour; otherwise it opens read-only. It receives the
		/// row's two values, the row's own rate table and dtEditedRateHour, so edits made earlier
		/// for other rows are carried in.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnRate_Click(object sender, RoutedEventArgs e)
		{
			bool flag = true;
			if (!this.isEditMode)
			{
				flag = false;
			}
			if (!AppLib.IngressLib.UserPrivilege.Attendance.EditRemarkRateHour)
			{
				flag = false;
			}
			// The row is found from the clicked element's place in the visual tree. A negative
			// handle means no row was found, and nothing opens.
			int rowHandleByTreeElement = this.tableView1.GetRowHandleByTreeElement((DependencyObject)sender);
			if (rowHandleByTreeElement < 0)
			{
				return;
			}
			string text = string.Empty;
			string text2 = string.Empty;
			try
			{
				text = this.gridControl1.GetCellValue(rowHandleByTreeElement, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494784)).ToString();
				text2 = this.gridControl1.GetCellValue(rowHandleByTreeElement, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494804)).ToString();
				// The cell holds the DataTable object stored by FillRemarkRow or AddRemark; the as
				// cast yields null for any other value.
				DataTable dataTable = this.gridControl1.GetCellValue(rowHandleByTreeElement, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494820)) as DataTable;
				this.rateWindow = new winRate(flag);
				this.rateWindow.LoadUI(text, text2, dataTable, this.dtEditedRateHour);
				bool? dialogResult = this.rateWindow.ShowDialog();
				if (dialogResult == this.rateWindow.DialogResult)
				{
					// The dialog's table becomes the session's accumulated rate edits, replacing
					// the previous copy.
					this.dtEditedRateHour = this.rateWindow.dtNewRateHour.Copy();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494836), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494888), ex.ToString());
			}
		}

		/// <summary>
		/// Opens winImportWorkcode, whose import button calls ImportWorkcode_Click. Each click
		/// creates a new window, so a single += is one subscription. Unlike most handlers here,
		/// exceptions are swallowed without logging.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnImportFromFile_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			this.Cursor = Cursors.Wait;
			try
			{
				this.importWorkcodeWindow = new winImportWorkcode();
				this.importWorkcodeWindow.btnImport.Click += this.ImportWorkcode_Click;
				this.importWorkcodeWindow.ShowDialog();
			}
			catch
			{
			}
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Passes the dialog's DataWorkcode table to AddRemarksFromWorkcode. Failures are swallowed
		/// without a log entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ImportWorkcode_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.AddRemarksFromWorkcode(this.importWorkcodeWindow.DataWorkcode);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Public form of the same mode toggle the Edit and Cancel buttons perform, keeping
		/// IsEditState equal to isEditMode. Unlike btnEdit_Click, it does not reset deleteRemark or
		/// dtEditedRateHour.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EnabledController()
		{
			if (this.isEditMode)
			{
				this.EnabledController(false);
				this.isEditMode = false;
				AppLib.IngressLib.SystemSettings.IsEditState = false;
				return;
			}
			this.EnabledController(true);
			this.isEditMode = true;
			AppLib.IngressLib.SystemSettings.IsEditState = true;
		}

		/// <summary>
		/// Swaps the button set. Edit mode shows add, delete, both imports, apply and cancel, and
		/// hides edit, upload and download. View mode reverses this and restores upload and
		/// download by privilege. Select1's visibility follows isEnabled, and the header check is
		/// reset either way.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void EnabledController(bool isEnabled)
		{
			this.Select1.Visible = isEnabled;
			if (isEnabled)
			{
				this.btnUpload.Visibility = Visibility.Hidden;
				this.btnDownload.Visibility = Visibility.Hidden;
				this.btnAdd.Visibility = Visibility.Visible;
				this.btnDelete.Visibility = Visibility.Visible;
				this.btnImport.Visibility = Visibility.Visible;
				this.btnImportFromFile.Visibility = Visibility.Visible;
				this.btnEdit.Visibility = Visibility.Hidden;
				this.btnApply.Visibility = Visibility.Visible;
				this.btnCancel.Visibility = Visibility.Visible;
			}
			else
			{
				this.btnUpload.Visibility = (AppLib.IngressLib.UserPrivilege.Attendance.UploadRemark ? Visibility.Visible : Visibility.Hidden);
				this.btnDownload.Visibility = (AppLib.IngressLib.UserPrivilege.Attendance.DownloadRemark ? Visibility.Visible : Visibility.Hidden);
				this.btnAdd.Visibility = Visibility.Hidden;
				this.btnDelete.Visibility = Visibility.Hidden;
				this.btnImport.Visibility = Visibility.Hidden;
				this.btnImportFromFile.Visibility = Visibility.Hidden;
				this.btnEdit.Visibility = Visibility.Visible;
				this.btnApply.Visibility = Visibility.Hidden;
				this.btnCancel.Visibility = Visibility.Hidden;
			}
			this.SetViewHeaderChecked(false);
		}

		/// <summary>
		/// Counts checked data rows, skipping group rows, and enables delete only when at least one
		/// is checked and the user holds RemoveRemark. Example: two checked rows without that
		/// privilege leave the button disabled.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateDeleteButtonState()
		{
			int num = 0;
			for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
			{
				int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
				if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
				{
					bool flag = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494964)));
					if (flag)
					{
						num++;
					}
				}
			}
			this.btnDelete.IsEnabled = (num > 0 && AppLib.IngressLib.UserPrivilege.Attendance.RemoveRemark);
		}

		/// <summary>
		/// async void wrapper for callers that cannot await. Its caller gets no signal when the
		/// deletions finish; btnApply_Click awaits DeleteRemarkFromDBAsync directly so the order of
		/// its steps holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async void DeleteRemarkFromDB()
		{
			await this.DeleteRemarkFromDBAsync();
		}

		/// <summary>
		/// For each queued deletion, the remark is first removed by id. Only if that succeeds does
		/// the method delete the work code remotely through ADMSapi (when all three MainWindow
		/// settings are non-empty), write a log entry and remove the work code's rate rows. One
		/// device sync follows the loop. An exception ends the loop, leaving later rows in the
		/// database, and is logged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private async Task DeleteRemarkFromDBAsync()
		{
			string remark = string.Empty;
			string workCode = string.Empty;
			string remarkId = string.Empty;
			try
			{
				foreach (DataRow dataRow in this.deleteRemark.Rows)
				{
					remarkId = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038878)].ToString();
					remark = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038886)].ToString();
					workCode = dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038902)].ToString();
					if (clsSQL.Remark_Remove(remarkId))
					{
						if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
						{
							await ADMSapi.DeleteAttWorkCodeByCode(workCode);
						}
						// The log text joins the id and remark with two fixed strings, and is
						// reused for the rate-removal entry below.
						this.logDescription = remarkId + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038922) + remark + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038934);
						clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038940), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038966), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038984), remark, "");
						// Rate rows are removed by work code rather than by remark id, and only
						// after the remark itself was removed.
						if (Function.Remark_Rate_RemoveWorkCode(workCode))
						{
							clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039002), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039028), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039046), remark, "");
						}
					}
				}
				// The sync runs once after all deletions, even when no row was removed, as long as
				// the three settings are non-empty.
				if (MainWindow.gAdmsDomainUrl != string.Empty && MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty)
				{
					await ADMSapi.SyncWorkCodeToAwdmsDevice();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039064), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039128), ex.ToString());
			}
		}

		/// <summary>
		/// Writes every visible grid row to the database. A row with id 0 was added in this session
		/// and is created. Any other row has its remark, work code and a third column written one
		/// by one, each logged with the old value returned through ref. Rate edits for each row's
		/// work code are saved next. Finally the progress bar is hidden and the mode flipped, which
		/// leaves edit mode when called from Apply.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateRemarkToDB()
		{
			int num = 0;
			int num2 = 0;
			int iWorkCode = 0;
			string text = string.Empty;
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			try
			{
				// The button changes go through Dispatcher.Invoke, and DoEvents right after lets
				// the UI draw them and the progress bar before the long loop starts.
				base.Dispatcher.Invoke(new Action(delegate
				{
					this.btnUpload.Visibility = Visibility.Hidden;
					this.btnDownload.Visibility = Visibility.Hidden;
					this.btnAdd.Visibility = Visibility.Hidden;
					this.btnDelete.Visibility = Visibility.Hidden;
					this.btnImport.Visibility = Visibility.Hidden;
					this.btnImportFromFile.Visibility = Visibility.Hidden;
					this.barProgress.Visibility = Visibility.Visible;
				}));
				this.DoEvents();
				pnlRemark.SetValueDelegate setValueDelegate = null;
				// One step per visible row, group rows included, since the loop below advances for
				// every visible index.
				this.barProgress.Maximum = (double)this.gridControl1.VisibleRowCount;
				// All stored rate rows are loaded once. SaveRemarkRates reads each edited row's
				// old value from this snapshot.
				DataTable dataTable = Function.Remark_Rate_GetAllRecord();
				// rateWindow.dtNewRateHour holds the latest rate set, whether it came from the
				// last rate dialog or from DeleteCheckedRemarks, and it replaces dtEditedRateHour
				// before anything is saved.
				this.dtEditedRateHour = this.rateWindow.dtNewRateHour.Copy();
				for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
				{
					// The value is set through the dispatcher at Background priority, and DoEvents
					// then yields, so the bar repaints between rows. Example: with 5 rows, Maximum
					// is 5 and the bar shows 0 to 4 before each row is written.
					setValueDelegate = new pnlRemark.SetValueDelegate(this.barProgress.SetValue);
					base.Dispatcher.Invoke(setValueDelegate, DispatcherPriority.Background, new object[]
					{
						RangeBaseEdit.ValueProperty,
						(double)num
					});
					base.Dispatcher.Invoke(setValueDelegate, DispatcherPriority.Background, new object[]
					{
						RangeBaseEdit.ValueProperty,
						(double)num
					});
					this.DoEvents();
					num++;
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						// Values are read as display text; the id and work code are converted with
						// clsCommon.ToInt.
						num2 = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494978)).ToString());
						text = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1494998)).ToString();
						iWorkCode = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495014)).ToString());
						text4 = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495034)).ToString();
						// Id 0 marks a row created by AddRemark or AddRemarksFromWorkcode that has
						// no database id yet.
						if (num2 == 0)
						{
							long value = clsSQL.Remark_Create(text, iWorkCode.ToString(), text4);
							// Remark_Create returns the new id. A returned 0 is treated as no row
							// created, and no log entry is written.
							if (value != 0L)
							{
								this.logDescription = string.Concat(new string[]
								{
									value.ToString(),
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495066),
									text,
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495078)
								});
								clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495084), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495104), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495128), "", text);
							}
						}
						else
						{
							this.logDescription = string.Concat(new string[]
							{
								num2.ToString(),
								Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495138),
								text,
								Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495150)
							});
							// Each field is updated separately, and the old value comes back
							// through the ref argument to be logged next to the new one.
							if (clsSQL.Remark_UpdateSingleRecord(num2.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495156), text, ref text2))
							{
								this.logDescription = string.Concat(new string[]
								{
									num2.ToString(),
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495172),
									text,
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495184)
								});
								clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495190), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495210), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495228), text2, text);
							}
							// When the work-code update succeeds, text3 holds the old code.
							// Function.Remark_Rate_UpdateWorkCode then moves rate rows from the
							// old code to the new one, so the remark keeps its rates.
							if (clsSQL.Remark_UpdateSingleRecord(num2.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495248), iWorkCode.ToString(), ref text3))
							{
								this.logDescription = string.Concat(new string[]
								{
									num2.ToString(),
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495268),
									text,
									Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495280)
								});
								clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495286), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495306), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495326), text3, iWorkCode.ToString());
								if (Function.Remark_Rate_UpdateWorkCode(iWorkCode.ToString(), text3))
								{
									clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495346), this.logDescription, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495366), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495386), text3, iWorkCode.ToString());
								}
							}
							// The third column is written without a log entry. Its ref argument
							// overwrites text3, whose old value has already been used above.
							clsSQL.Remark_UpdateSingleRecord(num2.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495406), text4, ref text3);
						}
						// Only edited rate rows whose int key equals this row's work code are
						// saved, so edits for work codes no longer in the grid are never written.
						if (this.dtEditedRateHour != null && this.dtEditedRateHour.Rows.Count != 0)
						{
							IEnumerable<DataRow> enumerable = from dt in this.dtEditedRateHour.AsEnumerable()
								where dt.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039194)).Equals(iWorkCode)
								select dt;
							if (enumerable.Any<DataRow>())
							{
								this.SaveRemarkRates(enumerable, dataTable, iWorkCode, this.logDescription);
							}
						}
					}
				}
				this.barProgress.Visibility = Visibility.Hidden;
				// Apply calls this in edit mode, so this branch returns the panel to view mode
				// with view-mode buttons.
				if (this.isEditMode)
				{
					this.EnabledController(false);
					this.isEditMode = false;
					AppLib.IngressLib.SystemSettings.IsEditState = false;
				}
				else
				{
					this.EnabledController(true);
					this.isEditMode = true;
					AppLib.IngressLib.SystemSettings.IsEditState = true;
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495422), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495474), ex.ToString());
			}
		}

		/// <summary>
		/// For each edited rate row, finds the stored value for the same two keys in dtAllRate, or
		/// an empty string when there is none. A status column and the new value then decide the
		/// action. Status equal to the marker string with a value creates a record; the same status
		/// with an empty value is skipped. Any other status with an empty value removes the record,
		/// and any other status with a value updates it from the old value to the new one. Each
		/// successful call is logged with description.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveRemarkRates(IEnumerable<DataRow> enumEditedRateHour, DataTable dtAllRate, int workCode, string description)
		{
			try
			{
				foreach (DataRow dRow in enumEditedRateHour)
				{
					string text = string.Empty;
					string text2 = string.Empty;
					// The int key is compared as text with the edited row's value, and the string
					// key is compared directly.
					IEnumerable<string> enumerable = from dt in dtAllRate.AsEnumerable()
						where dt.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039214)).ToString().Equals(dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039234)].ToString()) && dt.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039254)).Equals(dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2039270)].ToString())
						select dt[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038806)].ToString();
					if (enumerable.Any<string>())
					{
						// If several stored rows match, only the first one's value is used as the
						// old value.
						text = enumerable.First<string>().ToString();
					}
					text2 = dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495564)].ToString();
					if (dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495584)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495600) && text2 != "")
					{
						if (Function.Remark_Rate_Create(workCode.ToString(), dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495606)].ToString(), text2))
						{
							clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495622), description, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495642), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495662), "", text2);
						}
					}
					else
					{
						// A row marked with the marker status and an empty value has nothing
						// stored and nothing to create, so it is skipped.
						if (dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495672)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495688) && text2 == "")
						{
							continue;
						}
						// An empty value on any other status removes the stored record, passing
						// the old value so the right record can be matched and logged.
						if (dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495694)].ToString() != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495710) && text2 == "")
						{
							if (Function.Remark_Rate_RemoveSingleRecord(workCode.ToString(), dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495716)].ToString(), text2, text))
							{
								clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495732), description, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495752), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495772), text, text2);
							}
						}
						else if (Function.Remark_Rate_UpdateSingleRecord(workCode.ToString(), dRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495790)].ToString(), text2, text))
						{
							clsFuncs.WriteClientAttendanceLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495806), description, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495826), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495846), text, text2);
						}
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495866), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1495936), ex.ToString());
			}
		}

		/// <summary>
		/// Appends one new row per row of dtWorkcode to a copy of the grid's visible rows. Each new
		/// row has id 0 and carries a rate table of placeholder rows for every listed user, sorted
		/// as in GetRemarkRateTable. The grid is rebuilt and rebound. Nothing is written to the
		/// database until Apply.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddRemarksFromWorkcode(DataTable dtWorkcode)
		{
			int num = 1;
			this.dtRemark = new DataTable();
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496012), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496020), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496040), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496056), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496076), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496092), typeof(bool));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496106), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496126), typeof(DataTable));
			DataRow dataRow = null;
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496142), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496150), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496166), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496182), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496206), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496218), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496238), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496258), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496282));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496308), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496334));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496368), typeof(int));
			DataTable dataTable2 = new DataTable();
			DataTable dataTable3 = new DataTable();
			dataTable2 = dataTable.Clone();
			dataTable3 = dataTable.Clone();
			try
			{
				// The limit is checked once before anything is appended. More than 100 stored
				// remarks, or exactly 100 grid rows, shows a message and appends nothing.
				int num2 = clsSQL.Remark_GetTotalCount();
				if (num2 > 100 || this.gridControl1.VisibleRowCount == 100)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496388)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					// Existing rows are copied from the grid's visible rows and renumbered from 1,
					// so the grid's current sorting decides their order and only visible rows are
					// kept.
					for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
					{
						int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
						if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
						{
							dataRow = this.dtRemark.NewRow();
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496420)] = num;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496428)] = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496448)));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496468)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496484));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496500)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496520));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496540)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496556));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496572)] = false;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496586)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496606));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496626)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496642));
							this.dtRemark.Rows.Add(dataRow);
							num++;
						}
					}
					// The grid is unbound while the table is rebuilt.
					this.gridControl1.ItemsSource = null;
					string text = this.GetJobCostingUserIds();
					if (!string.IsNullOrEmpty(text))
					{
						using (DataTable dataTable4 = Function.Remark_Rate_Get(text))
						{
							if (dataTable4 != null && dataTable4.Rows.Count > 0)
							{
								foreach (DataRow dataRow2 in dataTable4.Rows)
								{
									DataRow dataRow3 = dataTable2.NewRow();
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496658)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496666)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496684)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496700)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496730)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496746)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496762)] = (string.IsNullOrWhiteSpace(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496786)].ToString()) ? string.Empty : dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496810)].ToString());
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496834)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496846)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496858)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496878)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496900)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496920)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496932)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496952)];
									dataTable2.Rows.Add(dataRow3);
								}
							}
						}
						using (DataTable dataTable5 = clsSQL.User_Get(text))
						{
							if (dataTable5 != null && dataTable5.Rows.Count > 0)
							{
								foreach (DataRow dataRow4 in dataTable5.Rows)
								{
									DataRow dataRow5 = dataTable3.NewRow();
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496972)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496980)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1496998)] = 0;
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497014)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497030)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497046)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497062)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497078)] = (string.IsNullOrWhiteSpace(dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497102)].ToString()) ? string.Empty : dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497126)].ToString());
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497150)] = Function.GetNameOrder(dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497162)].ToString(), dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497174)].ToString());
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497194)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497214)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497236)] = string.Empty;
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497256)] = 0;
									dataTable3.Rows.Add(dataRow5);
								}
							}
						}
					}
					// The placeholder user table is sorted by the same keys GetRemarkRateTable
					// uses: computed column 8 then column 3 for numeric ids, otherwise computed
					// column 7 then column 2.
					OrderedEnumerableRowCollection<DataRow> ioenum;
					if (AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.Numeric)
					{
						ioenum = from d in dataTable3.AsEnumerable()
							orderby d[8], d[3]
							select d;
					}
					else
					{
						ioenum = from d in dataTable3.AsEnumerable()
							orderby d[7], d[2]
							select d;
					}
					if (ioenum.Any<DataRow>())
					{
						// With no users, dataTable stays the empty ten-column table.
						dataTable = ioenum.CopyToDataTable<DataRow>();
					}
					foreach (DataRow dataRow6 in dtWorkcode.Rows)
					{
						dataRow = this.dtRemark.NewRow();
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497276)] = num;
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497284)] = 0;
						// Remark text is cut to its first 24 characters and the work code to its
						// first 8, so a 30-character remark keeps 24. These values do not pass
						// through the uniqueness check that UpdateRemarkOK_Click applies.
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497304)] = ((dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497320)].ToString().Length > 24) ? dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497372)].ToString().Substring(0, 24) : dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497346)].ToString());
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497398)] = ((dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497418)].ToString().Length > 8) ? dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497458)].ToString().Substring(0, 8) : dataRow6[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497438)].ToString());
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497478)] = false;
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497492)] = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497512);
						// Every row appended in this loop refers to the same DataTable instance,
						// not a copy of it.
						dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497532)] = dataTable;
						this.dtRemark.Rows.Add(dataRow);
					}
					// Wrapping the rebinding in BeginDataUpdate and EndDataUpdate gives one
					// refresh, and UnselectAll clears any selection left from the old table.
					this.gridControl1.BeginDataUpdate();
					this.gridControl1.ItemsSource = this.dtRemark;
					this.gridControl1.UnselectAll();
					this.gridControl1.EndDataUpdate();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497548), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497610), ex.ToString());
			}
		}

		/// <summary>
		/// Performs the same rebuild as AddRemarksFromWorkcode but appends a single row with id 0,
		/// holding the given remark and work code as passed and a sorted placeholder rate table.
		/// UpdateRemarkOK_Click and ImportRemark_Click both reach the grid through this method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddRemark(string workCode, string remark)
		{
			int num = 1;
			this.dtRemark = new DataTable();
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497662), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497670), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497690), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497706), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497726), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497742), typeof(bool));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497756), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497776), typeof(DataTable));
			DataRow dataRow = null;
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497792), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497800), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497816), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497832), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497856), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497868), typeof(int));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497888), typeof(string));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497908), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497932));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497958), typeof(int), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1497984));
			dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498018), typeof(int));
			DataTable dataTable2 = new DataTable();
			DataTable dataTable3 = new DataTable();
			dataTable2 = dataTable.Clone();
			dataTable3 = dataTable.Clone();
			try
			{
				int num2 = clsSQL.Remark_GetTotalCount();
				// Same limit as the work-code import: over 100 stored remarks, or exactly 100 grid
				// rows, shows a message and adds nothing.
				if (num2 > 100 || this.gridControl1.VisibleRowCount == 100)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498038)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					// Existing visible rows are copied and renumbered from 1, as in
					// AddRemarksFromWorkcode.
					for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
					{
						int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
						if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
						{
							dataRow = this.dtRemark.NewRow();
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498070)] = num;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498078)] = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498098)));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498118)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498134));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498150)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498170));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498190)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498206));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498222)] = false;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498236)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498256));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498276)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498292));
							this.dtRemark.Rows.Add(dataRow);
							num++;
						}
					}
					this.gridControl1.ItemsSource = null;
					string text = this.GetJobCostingUserIds();
					if (!string.IsNullOrEmpty(text))
					{
						using (DataTable dataTable4 = Function.Remark_Rate_Get(text))
						{
							if (dataTable4 != null && dataTable4.Rows.Count > 0)
							{
								foreach (DataRow dataRow2 in dataTable4.Rows)
								{
									DataRow dataRow3 = dataTable2.NewRow();
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498308)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498316)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498334)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498350)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498380)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498396)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498412)] = (string.IsNullOrWhiteSpace(dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498436)].ToString()) ? string.Empty : dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498460)].ToString());
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498484)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498496)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498508)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498528)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498550)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498570)];
									dataRow3[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498582)] = dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498602)];
									dataTable2.Rows.Add(dataRow3);
								}
							}
						}
						using (DataTable dataTable5 = clsSQL.User_Get(text))
						{
							if (dataTable5 != null && dataTable5.Rows.Count > 0)
							{
								foreach (DataRow dataRow4 in dataTable5.Rows)
								{
									DataRow dataRow5 = dataTable3.NewRow();
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498622)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498630)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498648)] = 0;
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498664)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498680)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498696)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498712)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498728)] = (string.IsNullOrWhiteSpace(dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498752)].ToString()) ? string.Empty : dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498776)].ToString());
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498800)] = Function.GetNameOrder(dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498812)].ToString(), dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498824)].ToString());
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498844)] = dataRow4[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498864)];
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498886)] = string.Empty;
									dataRow5[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498906)] = 0;
									dataTable3.Rows.Add(dataRow5);
								}
							}
						}
					}
					OrderedEnumerableRowCollection<DataRow> ioenum;
					if (AppLib.IngressLib.SystemSettings.SystemUserIDMode == AppLib.SystemUserIDMode.Numeric)
					{
						ioenum = from d in dataTable3.AsEnumerable()
							orderby d[8], d[3]
							select d;
					}
					else
					{
						ioenum = from d in dataTable3.AsEnumerable()
							orderby d[7], d[2]
							select d;
					}
					if (ioenum.Any<DataRow>())
					{
						dataTable = ioenum.CopyToDataTable<DataRow>();
					}
					// The new row goes last, numbered one past the copied rows; id 0 marks it for
					// creation in UpdateRemarkToDB.
					dataRow = this.dtRemark.NewRow();
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498926)] = num;
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498934)] = 0;
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498954)] = remark;
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498970)] = workCode;
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1498990)] = false;
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499004)] = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499024);
					dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499044)] = dataTable;
					this.dtRemark.Rows.Add(dataRow);
					this.gridControl1.BeginDataUpdate();
					this.gridControl1.ItemsSource = this.dtRemark;
					this.gridControl1.UnselectAll();
					this.gridControl1.EndDataUpdate();
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499060), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499122), ex.ToString());
			}
		}

		/// <summary>
		/// Writes the dialog's trimmed work code and remark into one grid row: the focused row when
		/// isDoubleClickEdit is set, otherwise the first checked row in visible order. Only the
		/// grid changes here; UpdateRemarkToDB saves the new values on Apply.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EditSelectedRemark()
		{
			int num = 0;
			try
			{
				if (this.isDoubleClickEdit)
				{
					// GetDataRowHandleByGroupRowHandle turns the focused handle into a data row
					// handle, which covers a group row having focus.
					num = this.gridControl1.GetDataRowHandleByGroupRowHandle(this.tableView1.FocusedRowHandle);
				}
				else
				{
					// The loop stops at the first checked data row, so with several checked rows
					// only the topmost visible one is edited.
					for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
					{
						num = this.gridControl1.GetRowHandleByVisibleIndex(i);
						if (!this.gridControl1.IsGroupRowHandle(num))
						{
							bool flag = Convert.ToBoolean(this.gridControl1.GetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499174)));
							if (flag)
							{
								break;
							}
						}
					}
				}
				this.gridControl1.BeginDataUpdate();
				this.gridControl1.SetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499188), this.updateRemarkWindow.txtWorkCode.Text.Trim());
				this.gridControl1.SetCellValue(num, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499208), this.updateRemarkWindow.txtRemark.Text.Trim());
				this.gridControl1.EndDataUpdate();
				this.gridControl1.View.CommitEditing();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499224), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499292), ex.ToString());
			}
		}

		/// <summary>
		/// Splits the visible rows. Unchecked rows are copied into a new dtRemark and renumbered
		/// from 1, and checked rows are appended to deleteRemark with their id and two string
		/// values. Example: rows 1 to 4 with row 2 checked leave rows numbered 1, 2 and 3 plus one
		/// queued deletion. Rate edits for the deleted work codes are then dropped, and the grid is
		/// rebound.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DeleteCheckedRemarks()
		{
			int num = 1;
			this.dtRemark = new DataTable();
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499360), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499368), typeof(int));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499388), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499404), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499424), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499440), typeof(bool));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499454), typeof(string));
			this.dtRemark.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499474), typeof(DataTable));
			try
			{
				for (int i = 0; i < this.gridControl1.VisibleRowCount; i++)
				{
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						bool flag = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499490)));
						if (!flag)
						{
							DataRow dataRow = this.dtRemark.NewRow();
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499504)] = num;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499512)] = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499532)));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499552)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499568));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499584)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499604));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499624)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499640));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499656)] = false;
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499670)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499690));
							dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499710)] = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499726));
							this.dtRemark.Rows.Add(dataRow);
							num++;
						}
						else
						{
							// deleteRemark is created by btnEdit_Click. If it is null here, the
							// exception is logged and the grid is not rebound.
							DataRow dataRow2 = this.deleteRemark.NewRow();
							dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499742)] = clsCommon.ToInt(this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499750)));
							dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499770)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499790));
							dataRow2[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499810)] = this.gridControl1.GetCellDisplayText(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499826));
							this.deleteRemark.Rows.Add(dataRow2);
						}
					}
				}
				// When every row was deleted the header check is cleared, since no rows remain to
				// be all checked.
				if (this.dtRemark.Rows.Count == 0)
				{
					this.SetViewHeaderChecked(false);
				}
				// The anti-join keeps only edited rate rows whose int key, as text, matches no
				// string key in deleteRemark, so rates for deleted rows are not saved on Apply.
				// When none remain, rateWindow.dtNewRateHour is set to null.
				if (this.dtEditedRateHour != null && this.dtEditedRateHour.Rows.Count > 0)
				{
					IEnumerable<DataRow> enumerable = from dt1 in this.dtEditedRateHour.AsEnumerable()
						join dt2 in this.deleteRemark.AsEnumerable() on dt1.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038818)).ToString() equals dt2.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2038838)).ToString() into j
						from x in j.DefaultIfEmpty<DataRow>()
						where x == null
						select dt1;
					this.rateWindow.dtNewRateHour = (enumerable.Any<DataRow>() ? enumerable.CopyToDataTable<DataRow>() : null);
					this.dtEditedRateHour = this.rateWindow.dtNewRateHour.Copy();
				}
				this.gridControl1.BeginDataUpdate();
				this.gridControl1.ItemsSource = this.dtRemark;
				this.gridControl1.UnselectAll();
				this.gridControl1.EndDataUpdate();
				this.UpdateDeleteButtonState();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499842), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499910), ex.ToString());
			}
		}

		/// <summary>
		/// Deletes the first visible grid row whose cell equals workCode through
		/// tableView1.DeleteRow, then clears the selection. Only workCode takes part in the match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveRemarkRow(string workCode, string remark)
		{
			try
			{
				for (int i = 0; i <= this.gridControl1.VisibleRowCount; i++)
				{
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						if (workCode == this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499978)).ToString())
						{
							this.tableView1.DeleteRow(rowHandleByVisibleIndex);
							break;
						}
					}
				}
				this.gridControl1.BeginDataUpdate();
				this.gridControl1.UnselectAll();
				this.gridControl1.EndDataUpdate();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1499998), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500066), ex.ToString());
			}
		}

		/// <summary>
		/// Returns false when another row already holds workCode. In double-click mode every row
		/// except the focused one is compared, so keeping a row's own code passes. Otherwise only
		/// unchecked rows are compared, so the checked row being edited, and any other checked row,
		/// are ignored. Example: rows with codes 5 and 7, with row 5 checked: entering 5 passes and
		/// entering 7 fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsWorkCodeUnique(string workCode)
		{
			if (this.isDoubleClickEdit)
			{
				for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
				{
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					// The focused data handle is worked out again for each row, though it does not
					// change during the loop.
					int dataRowHandleByGroupRowHandle = this.gridControl1.GetDataRowHandleByGroupRowHandle(this.tableView1.FocusedRowHandle);
					if (rowHandleByVisibleIndex != dataRowHandleByGroupRowHandle)
					{
						if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
						{
							string text = this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500134)).ToString();
							if (text == workCode)
							{
								return false;
							}
						}
					}
				}
			}
			else
			{
				for (int j = 0; j <= this.gridControl1.VisibleRowCount - 1; j++)
				{
					int rowHandleByVisibleIndex2 = this.gridControl1.GetRowHandleByVisibleIndex(j);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex2))
					{
						bool flag = Convert.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex2, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500154)));
						if (!flag)
						{
							string text2 = this.gridControl1.GetCellValue(rowHandleByVisibleIndex2, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500168)).ToString();
							if (text2 == workCode)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Writes isChecked into the check column of every data row. BeginDataUpdate sits outside
		/// the try and EndDataUpdate in finally, so the grid always leaves update mode and the
		/// delete button is refreshed even after an error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetAllChecked(bool isChecked)
		{
			this.gridControl1.BeginDataUpdate();
			try
			{
				for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
				{
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						this.gridControl1.SetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500188), isChecked);
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500202), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500262), ex.ToString());
			}
			finally
			{
				this.gridControl1.EndDataUpdate();
				this.UpdateDeleteButtonState();
			}
		}

		/// <summary>
		/// Counts the checked data rows, writes true back into each one and commits after every
		/// write. It then sets the header check only when every visible row is checked and at least
		/// one exists. Example: 3 of 3 checked sets it; 2 of 3, or 0 of 0, clears it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetViewFlag()
		{
			try
			{
				int num = 0;
				for (int i = 0; i <= this.gridControl1.VisibleRowCount - 1; i++)
				{
					int rowHandleByVisibleIndex = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandleByVisibleIndex))
					{
						bool flag = clsCommon.ToBoolean(this.gridControl1.GetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500310)));
						if (flag)
						{
							num++;
							this.gridControl1.SetCellValue(rowHandleByVisibleIndex, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500324), true);
							this.gridControl1.View.CommitEditing();
						}
					}
				}
				if (num == this.gridControl1.VisibleRowCount && num != 0)
				{
					this.SetViewHeaderChecked(true);
				}
				else
				{
					this.SetViewHeaderChecked(false);
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500338), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500388), ex.ToString());
			}
		}

		/// <summary>
		/// Replaces the header template of column 0 with a new one built in the given state and
		/// wired to HeaderCheck_MouseDown, instead of toggling an existing control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetViewHeaderChecked(bool status)
		{
			try
			{
				this.gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(this.HeaderCheck_MouseDown));
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500454), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500522), ex.ToString());
			}
		}

		/// <summary>
		/// Reads the header box's state at mouse down and sets every row to the opposite, keeping
		/// the grid selection in step. A checked box unchecks all rows and clears the selection.
		/// Any other state, including null, checks all rows and selects all. The grid then takes
		/// focus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HeaderCheck_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				CheckEdit checkEdit = sender as CheckEdit;
				bool? isChecked = checkEdit.IsChecked;
				if (isChecked == true)
				{
					this.SetAllChecked(false);
					this.gridControl1.UnselectAll();
				}
				else
				{
					this.SetAllChecked(true);
					this.gridControl1.SelectAll();
				}
				this.gridControl1.View.CommitEditing();
				this.gridControl1.Focus();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500594), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1500708), ex.ToString());
			}
		}

		/// <summary>
		/// Processes queued dispatcher work before returning. A nested frame is pushed, and a
		/// callback queued at Background priority ends it, so work queued at higher priorities,
		/// such as layout and rendering, runs first. The caller is blocked until then.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoEvents()
		{
			DispatcherFrame dispatcherFrame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object arg)
			{
				DispatcherFrame dispatcherFrame2 = arg as DispatcherFrame;
				dispatcherFrame2.Continue = false;
			}), dispatcherFrame);
			// PushFrame returns only after the queued callback sets Continue to false on this
			// frame.
			Dispatcher.PushFrame(dispatcherFrame);
		}
	}
}
