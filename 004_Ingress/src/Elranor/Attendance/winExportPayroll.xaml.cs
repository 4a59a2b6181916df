/*
 * Runs a payroll export dialog. The constructor picks which of eight tabs, user panels and export
 * objects exist from the configured country name. The export button then runs the exporter whose
 * position matches the selected tab index. Every exporter follows one path: check the panel's
 * template, selected user rows and date range; work out dateFrom and dateTo; copy template
 * settings from row 0 of a settings table into fields; build an export object and pass it to a
 * static routine in AppLib.Data; then offer to open the output and close. Failures show a message
 * and leave the window open, and exceptions go to the error log.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Elranor.Jqjn5mRAshI2bvUF4lw;
using Ingress;

namespace Elranor.Attendance
{
	public partial class winExportPayroll : DevExpress.Xpf.Core.DXWindow
	{
		/// <summary>
		/// Passed by ref to the constructor of every pnlExportPayrollUser, so each panel's
		/// constructor can assign this field. The exporters never read it; they compare against
		/// each panel's own DataTableGlobalUser instead.
		/// </summary>
		private DataTable globalUserTable;

		/// <summary>
		/// One panel per tab. SetupPayrollTabs creates only the panels for the branch that matches
		/// the configured country, so the panels of other branches stay null for the life of the
		/// window.
		/// </summary>
		private pnlExportPayrollUser pnlUbs;

		private pnlExportPayrollUser pnlWc7;

		private pnlExportPayrollUser pnlSql;

		private pnlExportPayrollUser pnlMillion;

		private pnlExportPayrollUser pnlGarlero;

		private pnlExportPayrollUser pnlUnipay;

		private pnlExportPayrollUser pnlMyob;

		private pnlExportPayrollUser pnlReckon;

		/// <summary>
		/// Export objects are created up front for some countries and then replaced by a new
		/// instance each time the matching exporter runs, so no state carries over from one export
		/// object to the next.
		/// </summary>
		private AppLib.Data.ObjExportUBSPayroll ubsExport;

		private AppLib.Data.ObjExportWc7Payroll wc7Export;

		private AppLib.Data.ObjExportSQLPayroll sqlExport;

		private AppLib.Data.ObjExportMillionPayroll millionExport;

		private AppLib.Data.GarleroPayroll.Kakitangan garleroExport;

		private AppLib.Data.ObjExportAusPayroll unipayExport;

		private AppLib.Data.ObjExportAusPayroll myobExport;

		private AppLib.Data.ObjExportReckonPayroll reckonExport;

		/// <summary>
		/// Reset to DateTime.Now at the start of every exporter and then overwritten from the
		/// panel's preset or from its start and end pickers. Whatever DateTime_Select leaves
		/// untouched stays as the current time.
		/// </summary>
		private DateTime dateFrom;

		private DateTime dateTo;

		/// <summary>
		/// Set on each export to whether the selected row count equals the panel's full user count.
		/// That result picks the text passed as externalEmployeeID and, for one exporter, whether a
		/// user filter is built.
		/// </summary>
		private bool ubsAllUsers;

		private bool wc7AllUsers;

		private bool sqlAllUsers;

		private bool millionAllUsers;

		private bool garleroAllUsers;

		private bool unipayAllUsers;

		private bool myobAllUsers;

		private bool reckonAllUsers;

		/// <summary>
		/// Settings fields are filled from row 0 of the template settings table. They persist
		/// between clicks, so when an exporter accepts a settings table with no rows it reuses
		/// whatever an earlier export left here, or the empty string from the constructor.
		/// </summary>
		private string ubsExportPath;

		/// <summary>
		/// This field and the next are set only in the constructor and are passed to the export
		/// object unchanged on every export.
		/// </summary>
		private string ubsReserved1;

		private string ubsReserved2;

		private string ubsDataPath;

		private string ubsSetting1;

		private string ubsSetting2;

		private string ubsSetting3;

		private string ubsSetting4;

		private string ubsSetting5;

		private string ubsSetting6;

		private string ubsSetting7;

		private string ubsSetting8;

		private string ubsSetting9;

		private string ubsSetting10;

		private string ubsSetting11;

		/// <summary>
		/// Decides which path check applies in ExportSageUbs and whether the result is written to a
		/// text file before the window closes.
		/// </summary>
		private string ubsExportType;

		private string wc7ExportPath;

		private string wc7Setting1;

		private string wc7Setting2;

		/// <summary>
		/// The period code is read from settings; ExportWc7 then derives wc7PeriodValue from it by
		/// comparing it against three fixed values.
		/// </summary>
		private string wc7PeriodCode;

		/// <summary>
		/// Keeps its previous value when the period code matches none of the three fixed values
		/// compared in ExportWc7.
		/// </summary>
		private string wc7PeriodValue;

		private string wc7CompanyCode;

		private string wc7Setting3;

		private string wc7Setting4;

		private string wc7Setting5;

		private string wc7Setting6;

		private string wc7Setting7;

		private string wc7Setting8;

		private string wc7Setting9;

		private string wc7Setting10;

		private string wc7Setting11;

		private string wc7Setting12;

		private string wc7Setting13;

		private string wc7Setting14;

		private string wc7Setting15;

		private string wc7Setting16;

		private string sqlSetting1;

		private string sqlSetting2;

		/// <summary>
		/// Each of the three paths pairs with the mode field of the same kind. A mode may require
		/// its path to be set, and each path is opened separately after a successful export.
		/// </summary>
		private string sqlOvertimePath;

		private string sqlLeavePath;

		private string sqlShortPath;

		/// <summary>
		/// ExportSql may shorten this value in place by cutting it at the first dot, and the
		/// shortened value stays in the field for later clicks.
		/// </summary>
		private string sqlOvertimeMode;

		private string sqlLeaveMode;

		private string sqlShortMode;

		private string sqlSetting3;

		private string sqlSetting4;

		private string sqlSetting5;

		private string sqlSetting6;

		private string sqlSetting7;

		private string sqlSetting8;

		private string sqlSetting9;

		private string sqlSetting10;

		private string sqlSetting11;

		private string sqlSetting12;

		private string sqlSetting13;

		private string sqlSetting14;

		private string sqlSetting15;

		private string sqlSetting16;

		private string millionExportPath;

		private string millionSetting1;

		private string millionSetting2;

		private string millionSetting3;

		private string millionSetting4;

		private string millionSetting5;

		/// <summary>
		/// Set together with the export object's PayrollPath in ExportGarlero and used later to
		/// open the output after success.
		/// </summary>
		private string garleroExportPath;

		private string reservedValue1;

		private string reservedValue2;

		private string reservedValue3;

		private string unipayExportPath;

		private string unipaySetting1;

		private string unipaySetting2;

		private string unipaySetting3;

		private string unipaySetting4;

		private string unipaySetting5;

		private string unipaySetting6;

		private string unipaySetting7;

		private string unipaySetting8;

		private string unipaySetting9;

		private string unipaySetting10;

		private string unipaySetting11;

		private string unipaySetting12;

		private string unipaySetting13;

		private string unipaySetting14;

		private string unipaySetting15;

		private string unipaySetting16;

		private string unipaySetting17;

		private string unipaySetting18;

		private string myobExportPath;

		private string myobSetting1;

		private string myobSetting2;

		private string myobSetting3;

		private string myobSetting4;

		private string myobSetting5;

		private string myobSetting6;

		private string myobSetting7;

		private string myobSetting8;

		private string myobSetting9;

		private string myobSetting10;

		private string myobSetting11;

		private string myobSetting12;

		private string myobSetting13;

		private string myobSetting14;

		private string myobSetting15;

		private string myobSetting16;

		private string myobSetting17;

		private string myobSetting18;

		private string reckonExportPath;

		private string reckonSetting1;

		private string reckonSetting2;

		/// <summary>
		/// Every field gets a default before InitializeComponent runs, so no handler that fires
		/// while the XAML loads sees a null string. Named controls exist only after
		/// InitializeComponent, which is why the language, tab setup and button roles come after
		/// it.
		/// </summary>
		public winExportPayroll()
		{
			// Both dates start at the current time; each exporter resets them again before use, so
			// these values matter only until the first export.
			dateFrom = DateTime.Now;
			dateTo = DateTime.Now;
			// All eight flags start true; each exporter recomputes its own flag from the selection
			// before building its export object.
			ubsAllUsers = true;
			wc7AllUsers = true;
			sqlAllUsers = true;
			millionAllUsers = true;
			garleroAllUsers = true;
			unipayAllUsers = true;
			myobAllUsers = true;
			reckonAllUsers = true;
			ubsExportPath = string.Empty;
			ubsReserved1 = string.Empty;
			ubsReserved2 = string.Empty;
			ubsDataPath = string.Empty;
			ubsSetting1 = string.Empty;
			ubsSetting2 = string.Empty;
			ubsSetting3 = string.Empty;
			ubsSetting4 = string.Empty;
			ubsSetting5 = string.Empty;
			ubsSetting6 = string.Empty;
			ubsSetting7 = string.Empty;
			ubsSetting8 = string.Empty;
			ubsSetting9 = string.Empty;
			ubsSetting10 = string.Empty;
			ubsSetting11 = string.Empty;
			ubsExportType = string.Empty;
			wc7ExportPath = string.Empty;
			wc7Setting1 = string.Empty;
			wc7Setting2 = string.Empty;
			wc7PeriodCode = string.Empty;
			wc7PeriodValue = string.Empty;
			wc7CompanyCode = string.Empty;
			wc7Setting3 = string.Empty;
			wc7Setting4 = string.Empty;
			wc7Setting5 = string.Empty;
			wc7Setting6 = string.Empty;
			wc7Setting7 = string.Empty;
			wc7Setting8 = string.Empty;
			wc7Setting9 = string.Empty;
			wc7Setting10 = string.Empty;
			wc7Setting11 = string.Empty;
			wc7Setting12 = string.Empty;
			wc7Setting13 = string.Empty;
			wc7Setting14 = string.Empty;
			wc7Setting15 = string.Empty;
			wc7Setting16 = string.Empty;
			sqlSetting1 = string.Empty;
			sqlSetting2 = string.Empty;
			sqlOvertimePath = string.Empty;
			sqlLeavePath = string.Empty;
			sqlShortPath = string.Empty;
			sqlOvertimeMode = string.Empty;
			sqlLeaveMode = string.Empty;
			sqlShortMode = string.Empty;
			sqlSetting3 = string.Empty;
			sqlSetting4 = string.Empty;
			sqlSetting5 = string.Empty;
			sqlSetting6 = string.Empty;
			sqlSetting7 = string.Empty;
			sqlSetting8 = string.Empty;
			sqlSetting9 = string.Empty;
			sqlSetting10 = string.Empty;
			sqlSetting11 = string.Empty;
			sqlSetting12 = string.Empty;
			sqlSetting13 = string.Empty;
			sqlSetting14 = string.Empty;
			sqlSetting15 = string.Empty;
			sqlSetting16 = string.Empty;
			millionExportPath = string.Empty;
			millionSetting1 = string.Empty;
			millionSetting2 = string.Empty;
			millionSetting3 = string.Empty;
			millionSetting4 = string.Empty;
			millionSetting5 = string.Empty;
			garleroExportPath = string.Empty;
			reservedValue1 = string.Empty;
			reservedValue2 = string.Empty;
			reservedValue3 = string.Empty;
			unipayExportPath = string.Empty;
			unipaySetting1 = string.Empty;
			unipaySetting2 = string.Empty;
			unipaySetting3 = string.Empty;
			unipaySetting4 = string.Empty;
			unipaySetting5 = string.Empty;
			unipaySetting6 = string.Empty;
			unipaySetting7 = string.Empty;
			unipaySetting8 = string.Empty;
			unipaySetting9 = string.Empty;
			unipaySetting10 = string.Empty;
			unipaySetting11 = string.Empty;
			unipaySetting12 = string.Empty;
			unipaySetting13 = string.Empty;
			unipaySetting14 = string.Empty;
			unipaySetting15 = string.Empty;
			unipaySetting16 = string.Empty;
			unipaySetting17 = string.Empty;
			unipaySetting18 = string.Empty;
			myobExportPath = string.Empty;
			myobSetting1 = string.Empty;
			myobSetting2 = string.Empty;
			myobSetting3 = string.Empty;
			myobSetting4 = string.Empty;
			myobSetting5 = string.Empty;
			myobSetting6 = string.Empty;
			myobSetting7 = string.Empty;
			myobSetting8 = string.Empty;
			myobSetting9 = string.Empty;
			myobSetting10 = string.Empty;
			myobSetting11 = string.Empty;
			myobSetting12 = string.Empty;
			myobSetting13 = string.Empty;
			myobSetting14 = string.Empty;
			myobSetting15 = string.Empty;
			myobSetting16 = string.Empty;
			myobSetting17 = string.Empty;
			myobSetting18 = string.Empty;
			reckonExportPath = string.Empty;
			reckonSetting1 = string.Empty;
			reckonSetting2 = string.Empty;
			// Must precede ApplyLanguage and SetupPayrollTabs, because both methods write to
			// controls that the XAML loader creates.
			InitializeComponent();
			TreeViewHelpers.ControlInvoker.ApplyWindowTheme(this);
			// The window binds against the main window object, so bindings declared in the XAML
			// resolve against MainWindow.objMainWindow rather than against this window.
			base.DataContext = MainWindow.objMainWindow;
			ApplyLanguage();
			// Decides which tabs are visible and which one is selected; btnExport_Click later
			// relies on that selected index to choose the exporter.
			SetupPayrollTabs();
			// With IsDefault the Enter key clicks Export, and with IsCancel the Escape key clicks
			// Close, whose handler calls Close.
			btnExport.IsDefault = true;
			btnClose.IsCancel = true;
		}

		/// <summary>
		/// Sets every user-visible caption. Each caption goes through PopulateMultilangual, and tab
		/// captions then go through TabHeader_WrapText so long headers wrap.
		/// </summary>
		private void ApplyLanguage()
		{
			base.Title = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671610));
			dXTabItem1.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671640)));
			dXTabItem2.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671672)));
			dXTabItem3.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671706)));
			// This header and the next join a fixed text, which does not go through
			// PopulateMultilangual, in front of the converted part before the whole string is
			// wrapped.
			dXTabItem4.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671730) + AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671750)));
			dXTabItem5.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671768) + AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671794)));
			dXTabItem6.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671812)));
			dXTabItem7.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671842)));
			dXTabItem8.Header = TreeViewHelpers.ControlInvoker.TabHeader_WrapText(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671868)));
			btnExport.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671898));
			btnClose.Content = AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671914));
		}

		/// <summary>
		/// Starts from all eight tabs hidden and then reveals only the tabs of the branch whose
		/// value matches the configured CountryName. If no branch matches, every tab stays
		/// collapsed and no panel or export object is created.
		/// </summary>
		private void SetupPayrollTabs()
		{
			// All tabs are collapsed first so that each branch below needs to set only the tabs it
			// shows; none of the branches has to hide the others.
			dXTabItem1.Visibility = Visibility.Collapsed;
			dXTabItem2.Visibility = Visibility.Collapsed;
			dXTabItem3.Visibility = Visibility.Collapsed;
			dXTabItem4.Visibility = Visibility.Collapsed;
			dXTabItem5.Visibility = Visibility.Collapsed;
			dXTabItem6.Visibility = Visibility.Collapsed;
			dXTabItem7.Visibility = Visibility.Collapsed;
			dXTabItem8.Visibility = Visibility.Collapsed;
			// The comparisons are exact string equality, so a country name differing in case or
			// spacing matches no branch.
			string countryName = AppLib.IngressLib.SystemSettings.CountryName;
			if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671928))
			{
				// This branch builds five panels. Each panel gets its own key string and a ref to
				// the shared globalUserTable field.
				pnlUbs = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672014), ref globalUserTable);
				pnlWc7 = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672032), ref globalUserTable);
				pnlSql = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672052), ref globalUserTable);
				pnlMillion = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672062), ref globalUserTable);
				pnlGarlero = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672080), ref globalUserTable);
				ubsExport = new AppLib.Data.ObjExportUBSPayroll();
				wc7Export = new AppLib.Data.ObjExportWc7Payroll();
				sqlExport = new AppLib.Data.ObjExportSQLPayroll();
				millionExport = new AppLib.Data.ObjExportMillionPayroll();
				garleroExport = new AppLib.Data.GarleroPayroll.Kakitangan();
				// The preset date checkbox starts ticked, so an export right away uses the cboDate
				// preset through DateTime_Select rather than the start and end pickers.
				pnlUbs.chkDate.IsChecked = true;
				pnlWc7.chkDate.IsChecked = true;
				pnlSql.chkDate.IsChecked = true;
				pnlMillion.chkDate.IsChecked = true;
				pnlGarlero.chkDate.IsChecked = true;
				// Panels are placed into their stack panels whether or not their tab is later
				// shown, so hidden tabs still hold live panels.
				spnlSageUBS.Children.Add(pnlUbs);
				spnlWC7.Children.Add(pnlWc7);
				spnlSQL.Children.Add(pnlSql);
				spnlMillion.Children.Add(pnlMillion);
				spnlGarlero.Children.Add(pnlGarlero);
				// The configured default payroll decides which of the five tabs built here become
				// visible; the panels exist in every case.
				ShowDefaultPayrollTabs();
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671948))
			{
				// This branch creates only the panel and export object behind dXTabItem8, the tab
				// that btnExport_Click maps to index 7 and ExportReckon.
				pnlReckon = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672104), ref globalUserTable);
				reckonExport = new AppLib.Data.ObjExportReckonPayroll();
				pnlReckon.chkDate.IsChecked = true;
				spnlReckon.Children.Add(pnlReckon);
				dXTabItem8.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem8;
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671970))
			{
				// No export objects are created here; ExportUnipay and ExportMyob each build a
				// fresh ObjExportAusPayroll when run.
				pnlUnipay = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672120), ref globalUserTable);
				pnlMyob = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672136), ref globalUserTable);
				pnlUnipay.chkDate.IsChecked = true;
				pnlMyob.chkDate.IsChecked = true;
				spnlUnipay.Children.Add(pnlUnipay);
				spnlMyob.Children.Add(pnlMyob);
				// Chooses between dXTabItem6 and dXTabItem7, which btnExport_Click maps to
				// ExportUnipay and ExportMyob.
				ShowAustralianPayrollTabs();
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1671992))
			{
				// This branch shares pnlMillion and dXTabItem4 with the first branch, so index 3
				// reaches ExportMillion in both.
				pnlMillion = new pnlExportPayrollUser(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672148), ref globalUserTable);
				millionExport = new AppLib.Data.ObjExportMillionPayroll();
				pnlMillion.chkDate.IsChecked = true;
				spnlMillion.Children.Add(pnlMillion);
				dXTabItem4.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem4;
			}
		}

		/// <summary>
		/// Maps the DefaultPayroll setting onto the five tabs built by the first country branch.
		/// For example, DefaultPayroll 6 shows only dXTabItem3, and since it is selected, Export
		/// runs ExportSql.
		/// </summary>
		private void ShowDefaultPayrollTabs()
		{
			switch (AppLib.IngressLib.SystemSettings.DefaultPayroll)
			{
			// Any value not listed in the cases below falls here and shows only the first tab,
			// just as case 1 does.
			default:
				dXTabItem1.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem1;
				break;
			// Zero shows all five tabs and selects the first, so the user chooses the target by
			// switching tabs.
			case 0:
				dXTabItem1.Visibility = Visibility.Visible;
				dXTabItem2.Visibility = Visibility.Visible;
				dXTabItem3.Visibility = Visibility.Visible;
				dXTabItem4.Visibility = Visibility.Visible;
				dXTabItem5.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem1;
				break;
			case 1:
				dXTabItem1.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem1;
				break;
			case 2:
				dXTabItem5.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem5;
				break;
			case 3:
				dXTabItem4.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem4;
				break;
			// Case values are not consecutive: 6 reveals dXTabItem3 and 9 reveals dXTabItem2, so
			// adding a payroll needs a value that is not yet taken.
			case 6:
				dXTabItem3.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem3;
				break;
			case 9:
				dXTabItem2.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem2;
				break;
			}
		}

		/// <summary>
		/// Same idea as ShowDefaultPayrollTabs for the two tabs of the third country branch. Every
		/// case sets both tabs explicitly; unlisted values behave like case 7 and show only
		/// dXTabItem6.
		/// </summary>
		private void ShowAustralianPayrollTabs()
		{
			switch (AppLib.IngressLib.SystemSettings.DefaultPayroll)
			{
			// Unlisted DefaultPayroll values show only dXTabItem6 and select it.
			default:
				dXTabItem6.Visibility = Visibility.Visible;
				dXTabItem7.Visibility = Visibility.Collapsed;
				dXTabControl1.SelectedItem = dXTabItem6;
				break;
			case 0:
				dXTabItem6.Visibility = Visibility.Visible;
				dXTabItem7.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem6;
				break;
			case 7:
				dXTabItem6.Visibility = Visibility.Visible;
				dXTabItem7.Visibility = Visibility.Collapsed;
				dXTabControl1.SelectedItem = dXTabItem6;
				break;
			// Value 4 is the only case that hides dXTabItem6 and selects dXTabItem7.
			case 4:
				dXTabItem6.Visibility = Visibility.Collapsed;
				dXTabItem7.Visibility = Visibility.Visible;
				dXTabControl1.SelectedItem = dXTabItem7;
				break;
			}
		}

		/// <summary>
		/// Disabling the whole window blocks a second click on Export or a tab switch while an
		/// exporter runs on the UI thread.
		/// </summary>
		private void SetWindowEnabled(bool enabled)
		{
			base.IsEnabled = enabled;
		}

		/// <summary>
		/// Dispatches on the selected tab's position. The case order lines up with the tabs each
		/// country branch reveals; for example, the branch that builds only pnlMillion shows
		/// dXTabItem4, and case 3 calls ExportMillion.
		/// </summary>
		private void btnExport_Click(object sender, RoutedEventArgs e)
		{
			// Returns before the cursor and enabled state change, so nothing needs restoring on
			// this path.
			if (MainWindow.IsServerConfigurationChange()) return;
			// The wait cursor and the disabled window are restored after the try/catch. Because
			// the catch handles every exception type, the restore still runs when an exporter
			// throws.
			base.Cursor = Cursors.Wait;
			SetWindowEnabled(false);
			try
			{
				// An index outside 0 to 7 matches no case, and the click only toggles the cursor
				// and enabled state.
				switch (dXTabControl1.SelectedIndex)
				{
				case 0:
					ExportSageUbs();
					break;
				case 1:
					ExportWc7();
					break;
				case 2:
					ExportSql();
					break;
				case 3:
					ExportMillion();
					break;
				case 4:
					ExportGarlero();
					break;
				case 5:
					ExportUnipay();
					break;
				case 6:
					ExportMyob();
					break;
				case 7:
					ExportReckon();
					break;
				}
			}
			catch (Exception ex)
			{
				// Only exceptions that escape an exporter's own try/catch reach here; they are
				// logged without a message to the user.
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672166), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672238), ex.Message);
			}
			// Exporters that succeed call Close before returning here, so these two lines then act
			// on a window that is already closing.
			base.Cursor = Cursors.Arrow;
			SetWindowEnabled(true);
		}

		/// <summary>
		/// Also reached by the Escape key, because the constructor sets btnClose.IsCancel.
		/// </summary>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// When the tab changes, reloads the template combo boxes of every panel in the current
		/// country branch, but only if one of them reports HasChanges. This way a change made on
		/// one tab is seen on the others.
		/// </summary>
		private void dXTabControl1_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
		{
			// The same server-configuration check as Export; when it reports a change, the handler
			// leaves the panels alone.
			if (MainWindow.IsServerConfigurationChange()) return;
			string countryName = AppLib.IngressLib.SystemSettings.CountryName;
			if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672298))
			{
				// Returns when none of the five panels exists, as when the country matched another
				// branch.
				if (pnlUbs == null && pnlWc7 == null && pnlSql == null && pnlMillion == null && pnlGarlero == null)
				{
					return;
				}
				// One panel with changes triggers a reload of all five, each with its own key, so
				// the template lists stay in step across tabs.
				if (pnlUbs.HasChanges || pnlWc7.HasChanges || pnlSql.HasChanges || pnlMillion.HasChanges || pnlGarlero.HasChanges)
				{
					pnlUbs.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672384));
					pnlWc7.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672402));
					pnlSql.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672422));
					pnlMillion.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672432));
					pnlGarlero.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672450));
				}
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672318))
			{
				// Reckon-only branch: one panel, reloaded on its own when it reports changes.
				if (pnlReckon == null)
				{
					return;
				}
				if (pnlReckon.HasChanges)
				{
					pnlReckon.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672474));
				}
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672340))
			{
				// Returns only when both panels are null; the reload below touches both panels
				// together.
				if (pnlUnipay == null && pnlMyob == null)
				{
					return;
				}
				if (pnlUnipay.HasChanges || pnlMyob.HasChanges)
				{
					pnlUnipay.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672490));
					pnlMyob.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672506));
				}
			}
			else if (countryName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672362))
			{
				// The branch for a country with only pnlMillion checks and reloads just that
				// panel.
				if (pnlMillion == null)
				{
					return;
				}
				if (pnlMillion.HasChanges)
				{
					pnlMillion.ReloadComboBox(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672518));
				}
			}
		}

		/// <summary>
		/// Validates the pnlUbs inputs, loads template settings into the ubs fields, builds
		/// ObjExportUBSPayroll and runs ExportToSageUBSPayroll. Depending on ubsExportType it then
		/// either writes the result table to a text file or just reports completion. Every early
		/// return leaves the window open.
		/// </summary>
		private void ExportSageUbs()
		{
			try
			{
				// The template's visible text is checked after Trim, so a combo box showing only
				// spaces counts as empty.
				if (string.IsNullOrEmpty(pnlUbs.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672536)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// GetSelectedRows returns the grid's selected rows as a DataTable. A null result
				// and an empty table get separate messages below.
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlUbs.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672580)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672624)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// The start/end order is checked only when the range option is ticked. For
				// example, start on the 10th and end on the 5th stops here with a message, while
				// equal dates pass.
				if (pnlUbs.chkDateRange.IsChecked == true && pnlUbs.datStart.DateTime > pnlUbs.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672716)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// Both dates are reset before either branch runs, so values left by an earlier
				// export never leak into this one.
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlUbs.chkDate.IsChecked == true)
				{
					// DateTime_Select fills both dates by ref from the preset chosen in cboDate;
					// EditValue must be non-null here for ToString to succeed.
					AppLib.Data.Function.DateTime_Select(pnlUbs.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlUbs.datStart.DateTime;
					dateTo = pnlUbs.datEnd.DateTime;
				}
				// A null EditValue becomes an empty string before conversion, so ToInt always
				// receives an object; the resulting ID is also sent to the settings query as text.
				object templateValue = pnlUbs.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// The settings table is disposed when this block ends, so every value needed later
				// is copied into fields as a string inside the block.
				using (DataTable settings = AppLib.lib.clsSQL.ExportAttn_Payroll_Get(templateID.ToString()))
				{
				if (settings == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672752)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// With no rows the fields keep their earlier values: empty after construction, or
				// whatever the previous UBS export loaded.
				if (settings.Rows.Count > 0)
				{
					ubsExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672796)].ToString();
					ubsDataPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672808)].ToString();
					ubsSetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672826)].ToString();
					ubsSetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672836)].ToString();
					ubsSetting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672856)].ToString();
					ubsSetting6 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672886)].ToString();
					ubsSetting7 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672918)].ToString();
					// This setting and the next fall back to a fixed text when the column holds
					// only whitespace, so the export object never receives a blank value for them.
					ubsSetting8 = (string.IsNullOrWhiteSpace(settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672930)].ToString()) ? ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672986) : settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672958)].ToString());
					ubsSetting9 = (string.IsNullOrWhiteSpace(settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1672992)].ToString()) ? ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673072) : settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673032)].ToString());
					ubsSetting10 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673078)].ToString();
					ubsSetting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673100)].ToString();
					ubsSetting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673122)].ToString();
					ubsSetting11 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673156)].ToString();
					ubsExportType = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673194)].ToString();
				}
				}
				// The selection counts as all users only when the counts are equal. For example,
				// 40 selected out of 40 gives true and 39 of 40 gives false; the rows themselves
				// are not compared.
				ubsAllUsers = ((selectedUsers.Rows.Count == pnlUbs.DataTableGlobalUser.Rows.Count) ? true : false);
				// When all users are selected, externalEmployeeID carries text from
				// PopulateMultilangual; otherwise it is an empty string.
				string externalEmployeeID = ubsAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673208)) : string.Empty;
				// The arguments are positional and follow ObjExportUBSPayroll's constructor rather
				// than the numeric suffixes of the fields, so ubsSetting3 and ubsSetting4 come
				// near the end. A fresh empty DataTable is passed as the last argument.
				ubsExport = new AppLib.Data.ObjExportUBSPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, ubsAllUsers, ubsSetting11, ubsExportPath, ubsReserved1, ubsReserved2, ubsDataPath, ubsSetting1, ubsSetting2, ubsSetting5, ubsSetting6, ubsSetting7, ubsSetting8, ubsSetting9, ubsSetting10, ubsSetting3, ubsSetting4, ubsExportType, new DataTable());
				// The two path checks depend on ubsExportType. The data path is required unless
				// the type equals one fixed value, and the export path is required only when the
				// type equals another fixed value.
				if (string.IsNullOrWhiteSpace(ubsDataPath) && ubsExportType != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673220))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673226)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (string.IsNullOrWhiteSpace(ubsExportPath) && ubsExportType == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673272))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673278)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// The export object is built before these checks. A false result from the export
				// routine shows a message and keeps the window open.
				if (!AppLib.Data.UbsPayroll.ExportToSageUBSPayroll(ubsExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673324)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// For one export type the export object's DtableExport is written to
				// ubsExportPath; any other type only shows a completion message.
				if (ubsExportType == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673354))
				{
					AppLib.Data.Function.ExportText_UBS(ubsExport.DtableExport, ubsExportPath);
					// This prompt has Yes, No and Cancel, and only Yes opens the file; No and
					// Cancel both go on to close the window.
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673360)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(ubsExportPath ?? "");
					}
				}
				else
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673404)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				// Reached after both branches above, so a successful export always closes the
				// dialog, whether or not the file was opened.
				Close();
			}
			catch (Exception ex)
			{
				// Any exception inside the exporter is logged with its message only; no message
				// box appears and the window stays open.
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673468), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673536), ex.Message);
			}
		}

		/// <summary>
		/// Builds the Wc7 export from pnlWc7. It adds payroll month and year fields, rejects a
		/// missing or empty settings table, and maps the period code to a period value. It also
		/// checks a parameterless payroll query and the company code before running
		/// ExportToWc7Payroll.
		/// </summary>
		private void ExportWc7()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlWc7.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673596)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlWc7.gridControl1);
				// Unlike the other exporters there is no separate null message for the selection,
				// so only the empty-selection message is shown here.
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673640)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlWc7.chkDateRange.IsChecked == true && pnlWc7.datStart.DateTime > pnlWc7.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673732)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlWc7.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlWc7.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlWc7.datStart.DateTime;
					dateTo = pnlWc7.datEnd.DateTime;
				}
				// Blank month and year boxes are filled with the current date in fixed formats.
				// The values are written back into the text boxes, so the user sees what was
				// exported, and they are passed on later after Trim.
				if (string.IsNullOrWhiteSpace(pnlWc7.txtPayrollMonth.Text))
				{
					pnlWc7.txtPayrollMonth.Text = DateTime.Now.ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673768));
				}
				if (string.IsNullOrWhiteSpace(pnlWc7.txtYear.Text))
				{
					pnlWc7.txtYear.Text = DateTime.Now.ToString(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673776));
				}
				object templateValue = pnlWc7.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// Wc7 settings come from AppLib.Data.Wc7Payroll rather than clsSQL. Here, unlike
				// ExportSageUbs, an empty settings table stops the export.
				using (DataTable settings = AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_Get(templateID.ToString()))
				{
				if (settings == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673788)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				// Because zero rows returns here, the reads of row 0 below always have a row to
				// read.
				if (settings.Rows.Count <= 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673832)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				wc7ExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673876)].ToString();
				wc7Setting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673888)].ToString();
				wc7Setting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673916)].ToString();
				wc7PeriodCode = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673956)].ToString();
				// Only three period codes set wc7PeriodValue; any other code leaves the field as
				// it was, which is an empty string on the first export.
				if (wc7PeriodCode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673982))
				{
					wc7PeriodValue = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673988);
				}
				else if (wc7PeriodCode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1673998))
				{
					wc7PeriodValue = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674004);
				}
				else if (wc7PeriodCode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674014))
				{
					wc7PeriodValue = ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674020);
				}
				wc7CompanyCode = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674030)].ToString();
				wc7Setting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674060)].ToString();
				wc7Setting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674092)].ToString();
				wc7Setting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674116)].ToString();
				wc7Setting9 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674126)].ToString();
				wc7Setting6 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674136)].ToString();
				wc7Setting10 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674146)].ToString();
				wc7Setting7 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674156)].ToString();
				wc7Setting11 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674166)].ToString();
				wc7Setting8 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674176)].ToString();
				wc7Setting12 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674186)].ToString();
				wc7Setting13 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674196)].ToString();
				wc7Setting14 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674218)].ToString();
				wc7Setting15 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674248)].ToString();
				wc7Setting16 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674278)].ToString();
				}
				wc7AllUsers = ((selectedUsers.Rows.Count == pnlWc7.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = wc7AllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674294)) : string.Empty;
				// The Trim calls pass the month and year without surrounding spaces, and the
				// settings follow the order in which they were loaded above rather than their
				// numeric suffixes.
				wc7Export = new AppLib.Data.ObjExportWc7Payroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, wc7AllUsers, pnlWc7.txtYear.Text.Trim(), pnlWc7.txtPayrollMonth.Text.Trim(), wc7ExportPath, wc7Setting1, wc7Setting2, wc7PeriodCode, wc7PeriodValue, wc7CompanyCode, wc7Setting3, wc7Setting4, wc7Setting5, wc7Setting9, wc7Setting6, wc7Setting10, wc7Setting7, wc7Setting11, wc7Setting8, wc7Setting12, wc7Setting13, wc7Setting14, wc7Setting15, wc7Setting16);
				// This query takes no template ID. An empty result stops the export before any
				// path check, so the message shown there takes priority.
				using (DataTable payrollTable = AppLib.Data.Wc7Payroll.ExportAttn_Wc7Payroll_Get())
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674306)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				// The checks run in order: export path, then company code (blank or equal to one
				// fixed value), then the export routine itself. Each failure shows its own message
				// and keeps the window open.
				if (string.IsNullOrWhiteSpace(wc7ExportPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674350)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (string.IsNullOrWhiteSpace(wc7CompanyCode) || wc7CompanyCode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674396))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674408)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.Wc7Payroll.ExportToWc7Payroll(wc7Export))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674448)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674478)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(wc7ExportPath);
					}
					// Close runs only after a successful export; the Yes/No answer affects only
					// whether the file is opened.
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674522), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674582), ex.Message);
			}
		}

		/// <summary>
		/// Exports up to three outputs, overtime, leave and short, each with its own mode and path.
		/// Success is reported through GetExportResult flags rather than through the boolean alone.
		/// </summary>
		private void ExportSql()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlSql.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674642)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlSql.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674686)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674730)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlSql.chkDateRange.IsChecked == true && pnlSql.datStart.DateTime > pnlSql.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674822)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlSql.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlSql.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlSql.datStart.DateTime;
					dateTo = pnlSql.datEnd.DateTime;
				}
				object templateValue = pnlSql.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// A null or empty SQL settings table is not an error here; the fields keep their
				// earlier values and the export goes on.
				using (DataTable settings = AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_Get(templateID.ToString()))
				{
				if (settings != null && settings.Rows.Count > 0)
				{
					sqlSetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674858)].ToString();
					sqlSetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674886)].ToString();
					sqlOvertimePath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674926)].ToString();
					sqlLeavePath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674944)].ToString();
					sqlShortPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674968)].ToString();
					sqlOvertimeMode = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1674980)].ToString();
					sqlLeaveMode = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675014)].ToString();
					sqlShortMode = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675042)].ToString();
					sqlSetting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675070)].ToString();
					sqlSetting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675080)].ToString();
					sqlSetting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675090)].ToString();
					sqlSetting12 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675102)].ToString();
					sqlSetting13 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675112)].ToString();
					sqlSetting14 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675122)].ToString();
					sqlSetting6 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675134)].ToString();
					sqlSetting7 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675144)].ToString();
					sqlSetting8 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675154)].ToString();
					sqlSetting9 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675166)].ToString();
					sqlSetting10 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675176)].ToString();
					sqlSetting11 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675186)].ToString();
					sqlSetting15 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675198)].ToString();
					sqlSetting16 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675216)].ToString();
				}
				}
				// Same all-users rule as the other exporters: only an exact row-count match with
				// DataTableGlobalUser counts as selecting everyone.
				sqlAllUsers = ((selectedUsers.Rows.Count == pnlSql.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = sqlAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675256)) : string.Empty;
				// sqlSetting1 and sqlSetting2 are passed last, after sqlSetting16, which follows
				// this constructor's parameter order rather than the numeric suffixes.
				sqlExport = new AppLib.Data.ObjExportSQLPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, sqlAllUsers, sqlOvertimePath, sqlLeavePath, sqlShortPath, sqlOvertimeMode, sqlLeaveMode, sqlShortMode, sqlSetting3, sqlSetting4, sqlSetting5, sqlSetting6, sqlSetting7, sqlSetting8, sqlSetting9, sqlSetting10, sqlSetting11, sqlSetting12, sqlSetting13, sqlSetting14, sqlSetting15, sqlSetting16, sqlSetting1, sqlSetting2);
				// An empty result from the parameterless SQL payroll query stops the export before
				// the mode checks.
				using (DataTable payrollTable = AppLib.Data.SqlPayroll.ExportAttn_SQLPayroll_Get())
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675268)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				// Cuts the overtime mode at its first dot; for example, a value shaped "A.B"
				// becomes "A". Strings are immutable, so the sqlExport built above keeps the uncut
				// value, and only the comparisons below and later clicks see the cut one.
				if (sqlOvertimeMode.Contains(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675312)))
				{
					sqlOvertimeMode = sqlOvertimeMode.Remove(sqlOvertimeMode.IndexOf('.'));
				}
				// Each mode is tested against a fixed value that requires its path; the first mode
				// whose required path is blank stops the export with its own message.
				if (sqlOvertimeMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675322) && string.IsNullOrWhiteSpace(sqlOvertimePath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675328)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (sqlLeaveMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675374) && string.IsNullOrWhiteSpace(sqlLeavePath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675380)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (sqlShortMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675426) && string.IsNullOrWhiteSpace(sqlShortPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675432)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.SqlPayroll.ExportToSQLPayroll(sqlExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675478)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					// The result flags report which of the three outputs were actually written,
					// and the open step below uses them.
					AppLib.Data.SqlPayroll.ExportResult exportResult = AppLib.Data.SqlPayroll.GetExportResult();
					// When all three modes equal fixed values, a separate message is shown and the
					// window stays open, even though the export routine returned true.
					if (sqlOvertimeMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675492) && sqlLeaveMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675498) && sqlShortMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675504))
					{
						MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675510)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					}
					else if (!exportResult.isExportOT && !exportResult.isExportLeave && !exportResult.isExportShort)
					{
						// No output was written even though the routine succeeded, so the window
						// stays open with a message.
						MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675540)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					}
					else
					{
						// Each written output is opened separately. Process.Start receives a
						// program name and passes the path as its argument, so unwritten outputs
						// are skipped.
						if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675570)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
						{
							if (exportResult.isExportOT)
							{
								Process.Start(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675614), sqlOvertimePath);
							}
							if (exportResult.isExportLeave)
							{
								Process.Start(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675640), sqlLeavePath);
							}
							if (exportResult.isExportShort)
							{
								Process.Start(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675666), sqlShortPath);
							}
						}
						// Close is reached only in this branch, after at least one output was
						// written.
						Close();
					}
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675692), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675752), ex.Message);
			}
		}

		/// <summary>
		/// Builds the Million export from pnlMillion. The settings query is keyed by the template
		/// ID and the panel's GetCountryAbbrev, so the same template ID can resolve to different
		/// settings per country.
		/// </summary>
		private void ExportMillion()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlMillion.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675804)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlMillion.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675848)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675892)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlMillion.chkDateRange.IsChecked == true && pnlMillion.datStart.DateTime > pnlMillion.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1675984)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlMillion.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlMillion.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlMillion.datStart.DateTime;
					dateTo = pnlMillion.datEnd.DateTime;
				}
				object templateValue = pnlMillion.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// Missing or empty settings are accepted, and the fields keep their earlier
				// values, as in ExportSql.
				using (DataTable settings = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(templateID.ToString(), pnlMillion.GetCountryAbbrev))
				{
				if (settings != null && settings.Rows.Count > 0)
				{
					millionExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676020)].ToString();
					millionSetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676032)].ToString();
					millionSetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676060)].ToString();
					millionSetting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676100)].ToString();
					millionSetting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676126)].ToString();
					millionSetting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676160)].ToString();
				}
				}
				millionAllUsers = ((selectedUsers.Rows.Count == pnlMillion.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = millionAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676178)) : string.Empty;
				millionExport = new AppLib.Data.ObjExportMillionPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, millionAllUsers, millionExportPath, millionSetting1, millionSetting2, millionSetting3, millionSetting4, millionSetting5);
				// The payroll query is called with millionSetting5, so the data checked here
				// depends on the fifth setting just loaded, or on the previous one when the
				// settings table had no rows.
				using (DataTable payrollTable = AppLib.Data.MillionPayroll.ExportAttn_MillionPayroll_Get(millionSetting5))
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676190)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				// A blank export path stops here. Because the export object was already built with
				// that path, the check must stay before ExportToMillionPayroll.
				if (string.IsNullOrWhiteSpace(millionExportPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676234)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.MillionPayroll.ExportToMillionPayroll(millionExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676280)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676310)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(millionExportPath);
					}
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676354), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676422), ex.Message);
			}
		}

		/// <summary>
		/// Fills a fresh Kakitangan object property by property instead of through a constructor.
		/// It adds a user ID filter and one flag per pay component parsed from a comma-separated
		/// list, then calls ExportGarleroPayroll with the dates passed separately.
		/// </summary>
		private void ExportGarlero()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlGarlero.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676482)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlGarlero.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676526)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676570)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlGarlero.chkDateRange.IsChecked == true && pnlGarlero.datStart.DateTime > pnlGarlero.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676662)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlGarlero.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlGarlero.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlGarlero.datStart.DateTime;
					dateTo = pnlGarlero.datEnd.DateTime;
				}
				// Stays empty when the settings table has no rows, which leaves every component
				// flag below false unless the fixed value for the first flag matches an empty
				// item.
				string selectedItems = string.Empty;
				object templateValue = pnlGarlero.cboTemplate.EditValue ?? ((object)string.Empty);
				int TemplateID = AppLib.lib.clsCommon.ToInt(templateValue);
				garleroAllUsers = ((selectedUsers.Rows.Count == pnlGarlero.DataTableGlobalUser.Rows.Count) ? true : false);
				// A new object on every click, so values from the previous Garlero export never
				// carry over on the object itself.
				garleroExport = new AppLib.Data.GarleroPayroll.Kakitangan();
				garleroExport.TemplateID = TemplateID;
				// The flag passed here decides whether BuildUserIdList returns an empty filter or
				// a list built from the selected rows.
				garleroExport.UserID = BuildUserIdList(selectedUsers, garleroAllUsers);
				// Unlike the other exporters this result is not checked for null before Rows is
				// read.
				using (DataTable settings = AppLib.Data.GarleroPayroll.ExportAttn_Payroll_Get(TemplateID.ToString()))
				{
				if (settings.Rows.Count > 0)
				{
					// The chained assignment puts the same path into the export object and into
					// garleroExportPath, which is used later to open the output.
					garleroExportPath = (garleroExport.PayrollPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676698)].ToString());
					selectedItems = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676710)].ToString();
					garleroExport.Allowance_General = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676742)].ToString();
					garleroExport.Allowance_Meal = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676780)].ToString();
					garleroExport.Allowance_Transport = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676812)].ToString();
					garleroExport.Allowance_Phone = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676854)].ToString();
					garleroExport.Claims = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676888)].ToString();
					garleroExport.Commission = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676904)].ToString();
					garleroExport.Bonus = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676928)].ToString();
					garleroExport.Allowance_Petro = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676942)].ToString();
					garleroExport.Allowance_Parking = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1676976)].ToString();
					garleroExport.Allowance_Incentive = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677014)].ToString();
					garleroExport.Allowance_Laudry = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677056)].ToString();
					garleroExport.Allowance_CashHandling = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677092)].ToString();
					garleroExport.Wages_Arrears = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677142)].ToString();
					garleroExport.Allowance_Others = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677172)].ToString();
				}
				}
				// Position N of the comma list drives the Nth flag below. For example, a list with
				// three items can set at most the first three flags, because each check first
				// tests array.Length and the rest become false.
				string[] array = selectedItems.Split(',');
				// Each flag is true only when its item equals a fixed value exactly; items keep
				// any spaces around the commas, since Split does not trim them.
				garleroExport.General_Selected = ((array.Length > 0 && array[0] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677208)) ? true : false);
				garleroExport.Meal_Selected = ((array.Length > 1 && array[1] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677214)) ? true : false);
				garleroExport.Transport_Selected = ((array.Length > 2 && array[2] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677220)) ? true : false);
				garleroExport.Phone_Selected = ((array.Length > 3 && array[3] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677226)) ? true : false);
				garleroExport.Claims_Selected = ((array.Length > 4 && array[4] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677232)) ? true : false);
				garleroExport.Commission_Selected = ((array.Length > 5 && array[5] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677238)) ? true : false);
				garleroExport.Bonus_Selected = ((array.Length > 6 && array[6] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677244)) ? true : false);
				garleroExport.Petro_Selected = ((array.Length > 7 && array[7] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677250)) ? true : false);
				garleroExport.Parking_Selected = ((array.Length > 8 && array[8] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677256)) ? true : false);
				garleroExport.Incentive_Selected = ((array.Length > 9 && array[9] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677262)) ? true : false);
				garleroExport.Laudry_Selected = ((array.Length > 10 && array[10] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677268)) ? true : false);
				garleroExport.CashHandling_Selected = ((array.Length > 11 && array[11] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677274)) ? true : false);
				garleroExport.WagesArrears_Selected = ((array.Length > 12 && array[12] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677280)) ? true : false);
				garleroExport.Others_Selected = ((array.Length > 13 && array[13] == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677286)) ? true : false);
				// A template value that converts to 0 is rejected here rather than before the
				// settings query, so the query has already run with ID 0.
				if (garleroExport.TemplateID == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677292)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (string.IsNullOrWhiteSpace(garleroExport.PayrollPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677336)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.GarleroPayroll.ExportGarleroPayroll(garleroExport, dateFrom, dateTo))
				{
					// Failure keeps the window open; the dates go in as separate arguments because
					// Kakitangan does not carry them.
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677382)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677412)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						// Opens the path stored in the field, which the chained assignment above
						// set to the same value as PayrollPath.
						Process.Start(garleroExportPath);
					}
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677456), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677518), ex.Message);
			}
		}

		/// <summary>
		/// Same pattern as ExportMillion but with eighteen settings, passed in numeric order to
		/// ObjExportAusPayroll; ExportMyob uses the same type with its own fields and query.
		/// </summary>
		private void ExportUnipay()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlUnipay.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677584)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlUnipay.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677628)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677672)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlUnipay.chkDateRange.IsChecked == true && pnlUnipay.datStart.DateTime > pnlUnipay.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677764)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlUnipay.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlUnipay.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlUnipay.datStart.DateTime;
					dateTo = pnlUnipay.datEnd.DateTime;
				}
				object templateValue = pnlUnipay.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// Missing or empty settings keep the earlier unipay field values, and the export
				// still goes on.
				using (DataTable settings = AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_Get(templateID.ToString()))
				{
				if (settings != null && settings.Rows.Count > 0)
				{
					unipayExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677800)].ToString();
					unipaySetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677812)].ToString();
					unipaySetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677840)].ToString();
					unipaySetting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677880)].ToString();
					unipaySetting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677890)].ToString();
					unipaySetting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677900)].ToString();
					unipaySetting6 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677912)].ToString();
					unipaySetting7 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677922)].ToString();
					unipaySetting8 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677932)].ToString();
					unipaySetting9 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677944)].ToString();
					unipaySetting10 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677954)].ToString();
					unipaySetting11 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677964)].ToString();
					unipaySetting12 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677976)].ToString();
					unipaySetting13 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677986)].ToString();
					unipaySetting14 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1677996)].ToString();
					unipaySetting15 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678008)].ToString();
					unipaySetting16 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678018)].ToString();
					unipaySetting17 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678028)].ToString();
					unipaySetting18 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678040)].ToString();
				}
				}
				unipayAllUsers = ((selectedUsers.Rows.Count == pnlUnipay.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = unipayAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678062)) : string.Empty;
				// ObjExportAusPayroll takes the path followed by the eighteen settings in numeric
				// order, so the fields map one to one onto its parameters.
				unipayExport = new AppLib.Data.ObjExportAusPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, unipayAllUsers, unipayExportPath, unipaySetting1, unipaySetting2, unipaySetting3, unipaySetting4, unipaySetting5, unipaySetting6, unipaySetting7, unipaySetting8, unipaySetting9, unipaySetting10, unipaySetting11, unipaySetting12, unipaySetting13, unipaySetting14, unipaySetting15, unipaySetting16, unipaySetting17, unipaySetting18);
				// An empty payroll query result stops the export before the path check and before
				// ExportToUnipayPayroll.
				using (DataTable payrollTable = AppLib.Data.UnipayPayroll.ExportAttn_UnipayPayroll_Get())
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678074)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				// Blank path, failed export and success are handled in that order; only success
				// closes the window.
				if (string.IsNullOrWhiteSpace(unipayExportPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678118)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.UnipayPayroll.ExportToUnipayPayroll(unipayExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678164)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678194)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(unipayExportPath);
					}
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678238), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678304), ex.Message);
			}
		}

		/// <summary>
		/// Mirrors ExportUnipay step for step but reads pnlMyob, the Myob settings and payroll
		/// queries, and calls ExportToMyobPayroll.
		/// </summary>
		private void ExportMyob()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlMyob.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678362)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlMyob.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678406)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678450)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlMyob.chkDateRange.IsChecked == true && pnlMyob.datStart.DateTime > pnlMyob.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678542)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlMyob.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlMyob.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlMyob.datStart.DateTime;
					dateTo = pnlMyob.datEnd.DateTime;
				}
				object templateValue = pnlMyob.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// Missing or empty settings keep the earlier myob field values.
				using (DataTable settings = AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_Get(templateID.ToString()))
				{
				if (settings != null && settings.Rows.Count > 0)
				{
					myobExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678578)].ToString();
					myobSetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678590)].ToString();
					myobSetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678618)].ToString();
					myobSetting3 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678658)].ToString();
					myobSetting4 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678668)].ToString();
					myobSetting5 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678678)].ToString();
					myobSetting6 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678690)].ToString();
					myobSetting7 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678700)].ToString();
					myobSetting8 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678710)].ToString();
					myobSetting9 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678722)].ToString();
					myobSetting10 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678732)].ToString();
					myobSetting11 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678742)].ToString();
					myobSetting12 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678754)].ToString();
					myobSetting13 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678764)].ToString();
					myobSetting14 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678774)].ToString();
					myobSetting15 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678786)].ToString();
					myobSetting16 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678796)].ToString();
					myobSetting17 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678806)].ToString();
					myobSetting18 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678818)].ToString();
				}
				}
				myobAllUsers = ((selectedUsers.Rows.Count == pnlMyob.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = myobAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678840)) : string.Empty;
				// Built from the myob fields in the same order as the unipay call, into the shared
				// ObjExportAusPayroll type.
				myobExport = new AppLib.Data.ObjExportAusPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, myobAllUsers, myobExportPath, myobSetting1, myobSetting2, myobSetting3, myobSetting4, myobSetting5, myobSetting6, myobSetting7, myobSetting8, myobSetting9, myobSetting10, myobSetting11, myobSetting12, myobSetting13, myobSetting14, myobSetting15, myobSetting16, myobSetting17, myobSetting18);
				using (DataTable payrollTable = AppLib.Data.MyobPayroll.ExportAttn_MyobPayroll_Get())
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678852)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				if (string.IsNullOrWhiteSpace(myobExportPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678896)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.MyobPayroll.ExportToMyobPayroll(myobExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678942)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1678972)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(myobExportPath);
					}
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679016), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679078), ex.Message);
			}
		}

		/// <summary>
		/// The smallest exporter: two settings beside the path, the same validation sequence, and
		/// ExportToReckonPayroll.
		/// </summary>
		private void ExportReckon()
		{
			try
			{
				if (string.IsNullOrEmpty(pnlReckon.cboTemplate.Text.Trim()))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679132)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				DataTable selectedUsers = Ingress.Helpers.UiHelpers.GetSelectedRows(pnlReckon.gridControl1);
				if (selectedUsers == null)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679176)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (selectedUsers.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679220)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				if (pnlReckon.chkDateRange.IsChecked == true && pnlReckon.datStart.DateTime > pnlReckon.datEnd.DateTime)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679312)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				dateFrom = DateTime.Now;
				dateTo = DateTime.Now;
				if (pnlReckon.chkDate.IsChecked == true)
				{
					AppLib.Data.Function.DateTime_Select(pnlReckon.cboDate.EditValue.ToString(), ref dateFrom, ref dateTo);
				}
				else
				{
					dateFrom = pnlReckon.datStart.DateTime;
					dateTo = pnlReckon.datEnd.DateTime;
				}
				object templateValue = pnlReckon.cboTemplate.EditValue ?? ((object)string.Empty);
				int templateID = AppLib.lib.clsCommon.ToInt(templateValue);
				// Missing or empty settings keep the earlier reckon values, so a blank
				// reckonExportPath is caught only by the check after the payroll query.
				using (DataTable settings = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get(templateID.ToString()))
				{
				if (settings != null && settings.Rows.Count > 0)
				{
					reckonExportPath = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679348)].ToString();
					reckonSetting1 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679360)].ToString();
					reckonSetting2 = settings.Rows[0][ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679388)].ToString();
				}
				}
				reckonAllUsers = ((selectedUsers.Rows.Count == pnlReckon.DataTableGlobalUser.Rows.Count) ? true : false);
				string externalEmployeeID = reckonAllUsers ? AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679428)) : string.Empty;
				// The export object gets the path and the two settings; the path is checked only
				// after construction.
				reckonExport = new AppLib.Data.ObjExportReckonPayroll(templateID, externalEmployeeID, selectedUsers, dateFrom, dateTo, reckonAllUsers, reckonExportPath, reckonSetting1, reckonSetting2);
				using (DataTable payrollTable = AppLib.Data.ReckonPayroll.ExportAttn_ReckonPayroll_Get())
				{
				if (payrollTable.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679440)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				}
				if (string.IsNullOrWhiteSpace(reckonExportPath))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679484)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else if (!AppLib.Data.ReckonPayroll.ExportToReckonPayroll(reckonExport))
				{
					MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679530)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				else
				{
					if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679560)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
					{
						Process.Start(reckonExportPath);
					}
					Close();
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679604), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679670), ex.Message);
			}
		}

		/// <summary>
		/// Builds the user filter for the Garlero export. When every user is selected it returns an
		/// empty string, so no filter is applied. Otherwise each row's ID is wrapped in a prefix
		/// and a suffix, and the rows are joined in grid order.
		/// </summary>
		private string BuildUserIdList(DataTable users, bool allUsers)
		{
			string text = string.Empty;
			if (allUsers)
			{
				return text;
			}
			// Each selected row adds a prefix, its ID column's text and a suffix, in the row order
			// of the selection table.
			foreach (DataRow row in users.Rows)
			{
				text = text + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679728) + row[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679734)].ToString() + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679750);
			}
			// The caller rejects an empty selection, so text is not empty here. Dropping the last
			// character trims the final suffix; with rows A and B the result is prefix, A, suffix,
			// prefix, B, then the suffix without its last character.
			return text.Remove(text.Length - 1);
		}

		/// <summary>
		/// Lets queued dispatcher work run before the method returns by pushing a nested message
		/// loop that ends once a Background-priority item is reached.
		/// </summary>
		private void DoEvents()
		{
			// The frame keeps pumping messages until its Continue property becomes false.
			DispatcherFrame dispatcherFrame = new DispatcherFrame();
			// Queued at Background priority, so work of higher priority, such as rendering and
			// input, is processed before this callback ends the frame.
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg)
			{
				DispatcherFrame frame = arg as DispatcherFrame;
				frame.Continue = false;
			}), dispatcherFrame);
			// Blocks here, processing messages, until the callback above sets Continue to false.
			Dispatcher.PushFrame(dispatcherFrame);
		}

		/// <summary>
		/// Writes a value to barProgressUser's Value property through the window's dispatcher, so
		/// it can be called from a thread other than the UI thread.
		/// </summary>
		private void SetProgress(SetValueDelegate setValue, int value)
		{
			try
			{
				// Whatever delegate the caller passes is replaced here with the progress bar's
				// SetValue, so the argument has no effect on the result.
				setValue = barProgressUser.SetValue;
				// The value is boxed as a double for RangeBaseEdit.ValueProperty; for example, 42
				// is stored as 42.0.
				object[] args = new object[2] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)value };
				// Invoke waits until the UI thread has applied the value, and at Background
				// priority that waits behind queued rendering and input.
				base.Dispatcher.Invoke(setValue, DispatcherPriority.Background, args);
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679758), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679826), ex.Message);
			}
		}

		/// <summary>
		/// Writes a DataTable as delimited text. Each field is wrapped by a format built around the
		/// qualifier, and two named columns are trimmed and left-padded to fixed widths. The write
		/// mode chooses between overwriting the file and appending to it.
		/// </summary>
		private void WriteDelimitedText(DataTable table, string filePath, string delimiter, string writeMode, string qualifier, string reserved1, string reserved2, int firstWidth, int secondWidth)
		{
			// The file name is the last segment after splitting on backslashes; the folder is the
			// full path with a fixed text plus that file name removed.
			string[] array = filePath.Split('\\');
			string text = array[array.Length - 1];
			// Replace removes every occurrence, so this assumes the separator-and-file-name text
			// appears only at the end of the path.
			string text2 = filePath.Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679880) + text, "");
			// An empty qualifier is replaced with a fixed default, so the format strings below
			// always receive a non-empty qualifier.
			qualifier = ((qualifier == string.Empty) ? ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679886) : qualifier);
			// The folder is created when missing so that File.CreateText or File.AppendText below
			// can open the file.
			if (!Directory.Exists(text2))
			{
				Directory.CreateDirectory(text2);
			}
			// Column removal happens on the caller's table object, so after this call the caller's
			// table also lacks these columns.
			if (table.Rows.Count > 0)
			{
				if (table.Columns.Contains(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679892)))
				{
					table.Columns.Remove(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679916));
				}
				if (table.Columns.Contains(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679940)))
				{
					table.Columns.Remove(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1679970));
				}
			}
			// One mode value always overwrites the file. Any other value creates the file when it
			// is missing and appends to it otherwise, which keeps earlier rows.
			if (writeMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680000))
			{
				using (StreamWriter streamWriter = File.CreateText(filePath))
				{
					foreach (DataRow row in table.Rows)
					{
						bool flag = true;
						foreach (DataColumn column in table.Columns)
						{
							// The delimiter goes before every field except the first of each row,
							// so no row has a leading or trailing delimiter.
							if (!flag)
							{
								streamWriter.Write(delimiter);
							}
							// This column's value is trimmed and left-padded with spaces to
							// firstWidth; for example, "7" at width 4 becomes "   7". Values
							// longer than the width are not cut.
							if (column.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680006))
							{
								streamWriter.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680022) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680034), row[column].ToString().Trim().PadLeft(firstWidth, ' ')));
							}
							else if (column.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680040))
							{
								streamWriter.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680064) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680078), row[column].ToString().Trim().PadLeft(secondWidth, ' ')));
							}
							else
							{
								streamWriter.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680084) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680096), row[column].ToString()));
							}
							flag = false;
						}
						// Ends the row with the writer's default newline.
						streamWriter.WriteLine();
					}
					return;
				}
			}
			// Reached only for the other modes: a missing file is created, and an existing one is
			// appended to by the block after this one.
			if (!File.Exists(filePath))
			{
				using (StreamWriter streamWriter2 = File.CreateText(filePath))
				{
					foreach (DataRow row2 in table.Rows)
					{
						bool flag2 = true;
						foreach (DataColumn column2 in table.Columns)
						{
							if (!flag2)
							{
								streamWriter2.Write(delimiter);
							}
							if (column2.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680102))
							{
								streamWriter2.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680118) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680130), row2[column2].ToString().Trim().PadLeft(firstWidth, ' ')));
							}
							else if (column2.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680136))
							{
								streamWriter2.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680160) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680174), row2[column2].ToString().Trim().PadLeft(secondWidth, ' ')));
							}
							else
							{
								streamWriter2.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680180) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680192), row2[column2].ToString()));
							}
							flag2 = false;
						}
						streamWriter2.WriteLine();
					}
					return;
				}
			}
			// Appending adds rows after any existing content without writing a header, which
			// matches the other branches, since none of them writes column names.
			using (StreamWriter streamWriter3 = File.AppendText(filePath))
			{
				foreach (DataRow row3 in table.Rows)
				{
					bool flag3 = true;
					foreach (DataColumn column3 in table.Columns)
					{
						if (!flag3)
						{
							streamWriter3.Write(delimiter);
						}
						if (column3.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680198))
						{
							streamWriter3.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680214) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680226), row3[column3].ToString().Trim().PadLeft(firstWidth, ' ')));
						}
						else if (column3.ColumnName == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680232))
						{
							streamWriter3.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680256) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680270), row3[column3].ToString().Trim().PadLeft(secondWidth, ' ')));
						}
						else
						{
							streamWriter3.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680276) + qualifier + ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680288), row3[column3].ToString()));
						}
						flag3 = false;
					}
					streamWriter3.WriteLine();
				}
			}
		}

		/// <summary>
		/// The same folder handling and write modes as WriteDelimitedText, but every field is
		/// written through one fixed format, with no qualifier, padding or column removal.
		/// </summary>
		private void WriteText(DataTable table, string filePath, string delimiter, string writeMode)
		{
			string[] array = filePath.Split('\\');
			string text = array[array.Length - 1];
			string text2 = filePath.Replace(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680294) + text, "");
			if (!Directory.Exists(text2))
			{
				Directory.CreateDirectory(text2);
			}
			// One mode value overwrites the file; any other value creates it when missing and
			// appends otherwise.
			if (writeMode == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680300))
			{
				using (StreamWriter streamWriter = File.CreateText(filePath))
				{
					foreach (DataRow row in table.Rows)
					{
						bool flag = true;
						foreach (DataColumn column in table.Columns)
						{
							if (!flag)
							{
								streamWriter.Write(delimiter);
							}
							// Each field passes through the same fixed format string, and values
							// are not trimmed.
							streamWriter.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680306), row[column].ToString()));
							flag = false;
						}
						streamWriter.WriteLine();
					}
					return;
				}
			}
			// For modes other than overwrite, a missing file is created here; an existing one is
			// appended to below.
			if (!File.Exists(filePath))
			{
				using (StreamWriter streamWriter2 = File.CreateText(filePath))
				{
					foreach (DataRow row2 in table.Rows)
					{
						bool flag2 = true;
						foreach (DataColumn column2 in table.Columns)
						{
							if (!flag2)
							{
								streamWriter2.Write(delimiter);
							}
							streamWriter2.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680316), row2[column2].ToString()));
							flag2 = false;
						}
						streamWriter2.WriteLine();
					}
					return;
				}
			}
			using (StreamWriter streamWriter3 = File.AppendText(filePath))
			{
				foreach (DataRow row3 in table.Rows)
				{
					bool flag3 = true;
					foreach (DataColumn column3 in table.Columns)
					{
						if (!flag3)
						{
							streamWriter3.Write(delimiter);
						}
						streamWriter3.Write(string.Format(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680326), row3[column3].ToString()));
						flag3 = false;
					}
					streamWriter3.WriteLine();
				}
			}
		}

		/// <summary>
		/// Splits a database path into two parts and passes them, the options, the table and a
		/// new-file flag to ExportAttendanceSheetToAccessDB_Odbc. Exceptions are logged, not
		/// rethrown.
		/// </summary>
		private void ExportToAccessDatabase(DataTable table, string databasePath, string option1, string option2, string mode)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			bool isNewfile = false;
			try
			{
				// The new-file flag is true for every mode except one fixed value.
				isNewfile = mode != ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680336);
				// The first two characters are dropped before splitting on backslashes. For
				// example, \\srv\db becomes srv\db, giving text "srv" and text2 "db"; a path
				// shorter than two characters throws here and is logged.
				string[] array = databasePath.Remove(0, 2).Split('\\');
				if (array.Length != 0)
				{
					text = array[0];
					if (array.Length > 1)
					{
						text2 = array[1];
					}
				}
				// When the path has a single segment, text2 stays empty and is passed as an empty
				// string.
				AppLib.Data.Function.ExportAttendanceSheetToAccessDB_Odbc(text, option1, option2, table, text2, isNewfile);
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680342), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1680442), ex.Message);
			}
		}

		/// <summary>
		/// Matches the signature of DependencyObject.SetValue, so SetProgress can assign
		/// barProgressUser.SetValue to it and run it through Dispatcher.Invoke.
		/// </summary>
		private delegate void SetValueDelegate(DependencyProperty dp, object value);
	}
}
