/*
 * Sets up the window for exporting attendance records. The constructor builds the window and
 * points its bindings at the main window object. It then calls ShowPanel, which sets the default
 * date range, defines the columns of the blocking table and picks the CSV delimiter. ShowPanel
 * next fills the user grid from the database and finally applies the localized text to every
 * label, header and button. Closing the window runs SaveExportSettings through the Closed event.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.Data.model;
using SystemSettings = AppLib.IngressLib.SystemSettings;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DXWindow
    {
        public ObservableCollection<DefaultColumnName> _collection = new ObservableCollection<DefaultColumnName>();
        public ObservableCollection<DefaultColumnName> _collectionSelected = new ObservableCollection<DefaultColumnName>();

        string _exportOption = string.Empty;
        /// <summary>
        /// Holds the field separator chosen from SystemSettings.CSVFormat in ShowPanel; it is empty
        /// until ShowPanel runs.
        /// </summary>
        string _delimeter = string.Empty;
        bool _optionSelected = false;
        /// <summary>
        /// Only its schema is defined in this code; ShowPanel rebuilds the columns each time it
        /// runs.
        /// </summary>
        DataTable dt_Blocking = new DataTable();
        bool _ShowNextTaskMsg = false;

        ObjExportAuditData_Type1 obj = new ObjExportAuditData_Type1();

        public winExportAtt()
        {
            // Must run before anything else here, because every later step reads or writes
            // controls that are declared in the XAML.
            InitializeComponent();
            FontActivationHelper.SetFontActivation(this);

            // Bindings in the XAML resolve against the shared main window instance rather than
            // against this window.
            DataContext = MainWindow.objMainWindow;

            // Event is raised when window is closed
            this.Closed += SaveExportSettings;

            // Runs the whole setup once during construction, so the window opens already filled.
            ShowPanel();
        }

        private void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("000211");
            dXTabItem1.Header = clsFuncs.PopulateMultilangual("000104") + "...";
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("000072") + "...";
            chkMonthView.Content = clsFuncs.PopulateMultilangual("000212");
            tblTitle.Text = clsFuncs.PopulateMultilangual("000210");
            tblInstructionInline.Text = clsFuncs.PopulateMultilangual("000057");
            tblTerminalID.Text = clsFuncs.PopulateMultilangual("000105");
            tblEmployeeID.Text = clsFuncs.PopulateMultilangual("000030");
            tblEmployeeName.Text = clsFuncs.PopulateMultilangual("000106");
            tblFullName.Text = clsFuncs.PopulateMultilangual("000107");
            tblTerminalDesc.Text = clsFuncs.PopulateMultilangual("000108");
            tblDay.Text = clsFuncs.PopulateMultilangual("000109");
            tblMonth.Text = clsFuncs.PopulateMultilangual("000110");
            tblYear.Text = clsFuncs.PopulateMultilangual("000111");
            tblTriggerEvent.Text = clsFuncs.PopulateMultilangual("000112");
            tblHour.Text = clsFuncs.PopulateMultilangual("000113");
            tblMinute.Text = clsFuncs.PopulateMultilangual("000114");
            tblSecond.Text = clsFuncs.PopulateMultilangual("000115");
            tblEvent.Text = clsFuncs.PopulateMultilangual("000116");
            tblInOut.Text = clsFuncs.PopulateMultilangual("000117");
            tblTab.Text = "Tab";
            tblExportFormat.Text = clsFuncs.PopulateMultilangual("001406") + " *";
            btnVerify.Content = clsFuncs.PopulateMultilangual("000025");
            tblStatus.Text = clsFuncs.PopulateMultilangual("000029") + " *";
            groupBox1.Header = "● " + clsFuncs.PopulateMultilangual("000022") + " (F5)";
            groupBox2.Header = "● " + clsFuncs.PopulateMultilangual("000021") + " (F7)";
            grpDate.Header = clsFuncs.PopulateMultilangual("000008");
            grcNo.Header = clsFuncs.PopulateMultilangual("000012");
            grcName.Header = clsFuncs.PopulateMultilangual("000027");
            grcUserID.Header = clsFuncs.PopulateMultilangual("000024");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("000026");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("000084");
            grcNo3.Header = clsFuncs.PopulateMultilangual("000012");
            grcField.Header = clsFuncs.PopulateMultilangual("000013");
            grcSize.Header = clsFuncs.PopulateMultilangual("000017");
            tblPath.Text = clsFuncs.PopulateMultilangual("000075");
            btnPath.Content = clsFuncs.PopulateMultilangual("000079");
            chkAppend.Content = clsFuncs.PopulateMultilangual("000055");
            chkFalseLog.Content = clsFuncs.PopulateMultilangual("000056") + " (" + clsFuncs.PopulateMultilangual("000155") + ")";
            tblDeviceID.Text = clsFuncs.PopulateMultilangual("000069");
            btnSetup.Content = clsFuncs.PopulateMultilangual("000073");
            btnOK.Content = clsFuncs.PopulateMultilangual("004329");
            btnCancel.Content = clsFuncs.PopulateMultilangual("004330");
            btnExportInvalid.Content = clsFuncs.PopulateMultilangual("000122");
            btnAddtoScheduler.Content = clsFuncs.PopulateMultilangual("000276");

            // The code checks for the exact code "ar", so a value such as "ar-SA" falls through to
            // the 12-point size.
            if (SystemSettings.LanguageCode == "ar")
            {
                tblTriggerEvent.FontSize = 11;
            }
            else
            {
                tblTriggerEvent.FontSize = 12;
            }

            // Exactly one ID column stays visible. EmployeeID mode hides grcUserID, and any other
            // mode hides grcEmployeeID.
            if (SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID)
                grcUserID.Visible = false;
            else
                grcEmployeeID.Visible = false;

            btnRight.ToolTip = clsFuncs.PopulateMultilangual("000228");
            btnLeft.ToolTip = clsFuncs.PopulateMultilangual("000227");
            btnRightArrow.ToolTip = clsFuncs.PopulateMultilangual("000288");
            btnLeftArrow.ToolTip = clsFuncs.PopulateMultilangual("000286");
        }
        public void ShowPanel()
        {
            clsFuncs.SetTimeEditProperties(txtStartTime, txtEndTime);

            // The default range runs from now to the same time tomorrow. For example, a window
            // opened on the 10th shows the 10th to the 11th.
            datStart.DisplayDate(DateTime.Now);
            datEnd.DisplayDate(DateTime.Now.AddDays(1));

            // Clearing first lets ShowPanel be called again without error, since adding a column
            // name that already exists to a DataTable throws DuplicateNameException.
            dt_Blocking.Columns.Clear();
            dt_Blocking.Columns.Add("No.", typeof(int));
            dt_Blocking.Columns.Add("User ID", typeof(string));
            dt_Blocking.Columns.Add("Name", typeof(string));
            dt_Blocking.Columns.Add("Used For", typeof(string));
            dt_Blocking.Columns.Add("Status", typeof(int));

            // A CSVFormat of 0 gives a comma, and every other value, such as 1, gives a semicolon.
            _delimeter = (SystemSettings.CSVFormat == 0) ? "," : ";";

            // The grid is filled before PopulateMultilangual runs, and PopulateMultilangual then
            // sets the headers and visibility of that grid's columns.
            PopulateCboPhotoDevice();
            SetBlockGridProcessingStatus();

            PopulateMultilangual();
        }
        private void PopulateCboPhotoDevice()
        {
            // A new table is built on every call, so repeated calls replace the grid data rather
            // than appending to it.
            DataTable dt_Photo = new DataTable();

            dt_Photo.Columns.Add("Number", typeof(int));
            dt_Photo.Columns.Add("ID", typeof(string));
            dt_Photo.Columns.Add("EmployeeID", typeof(string));
            dt_Photo.Columns.Add("Name", typeof(string));
            dt_Photo.Columns.Add("Description", typeof(string));
            dt_Photo.Columns.Add("Photo", typeof(bool));
            dt_Photo.Columns.Add("Status", typeof(int));
            try
            {
                // The query result is only copied row by row and then disposed. The grid is bound
                // to dt_Photo, so that disposal does not affect what is displayed.
                using (DataTable dtUser = clsSQL.ExportAttn_GetUser())
                {
                    foreach (DataRow row in dtUser.Rows)
                    {
                        DataRow newRow = dt_Photo.NewRow();
                        newRow["Number"] = row["SRNO"];
                        newRow["ID"] = row["USCD"];
                        newRow["EmployeeID"] = row["EMPID"];
                        // Because ToString turns a DBNull into an empty string, a missing part
                        // leaves a stray space. For example, UFNM "Ann" and UFAM "Lee" give "Lee
                        // Ann" when IsLastNameFirst is set and "Ann Lee" otherwise.
                        newRow["Name"] = (SystemSettings.IsLastNameFirst ? row["UFAM"].ToString() + " " + row["UFNM"].ToString() : row["UFNM"].ToString() + " " + row["UFAM"].ToString());
                        newRow["Description"] = row["UNOT"].ToString();
                        // Every row starts unchecked, whatever the database holds.
                        newRow["Photo"] = false;
                        newRow["Status"] = row["IsAllowed"];
                        dt_Photo.Rows.Add(newRow);
                    }
                }

                // The table is bound only after all rows are added. If the query or the loop
                // throws, this line and the header reset are both skipped.
                gridControl1.ItemsSource = dt_Photo;
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the window stays open with whatever ItemsSource
                // the grid had before.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAtt", "Populate Device ID : ", ex.ToString());

            }
        }
    }
}
