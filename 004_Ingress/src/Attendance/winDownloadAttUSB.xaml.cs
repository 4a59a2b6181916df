/*
 * Loads device attendance records from one of three sources into a grid, then saves a chosen
 * subset to the database. The sources are a folder or file on a removable drive, a folder picked
 * by the user, or a folder of timing files. MoveToSection sets the mode and the text of
 * groupBox1's header, and DisplayTabAccordingly fills the tree. Selecting a tree node stores it in
 * topLevelItem and runs ImportUsbLogs or ImportTimingLogs, which rebuild dTableLogs on a
 * BackgroundWorker. On OK, DownloadLogs filters dTableLogs, SaveAuditData batches the inserts,
 * optional photos follow, and UpdateLog reprocesses unprocessed audit rows. Worker threads reach
 * the controls only through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.core;
using AppLib.lib;
using AppLib.model;
using AppLib.Data;
using AppLib.IngressLib;
using static AppLib.IngressLib.SystemSettings;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadAttUSB.xaml
    /// </summary>
    public partial class winDownloadAttUSB : DXWindow
    {
        #region Variables

        /// <summary>
        /// User selection used for filtering. The constructor creates it with user_id, user_code
        /// and user_name columns, and the wUser popup replaces it on OK. GetSelectedUsers reads
        /// only its user_code column, and only when isSelectAllUsers is false.
        /// </summary>
        DataTable dTableUser = new DataTable();
        DataTable dTableAuditLog;
        /// <summary>
        /// The grid's data source. Each import replaces it with a new table, and DownloadLogs later
        /// filters it with DataTable.Select, so its column names must match the filter text built
        /// there.
        /// </summary>
        DataTable dTableLogs;
        /// <summary>
        /// Work code choices, loaded once in Init_Status and bound to the WorkCode column's combo
        /// box after every import.
        /// </summary>
        List<DefaultColumnName> listWorkCode;

        /// <summary>
        /// isSelectAllUsers stays true until the user popup returns a partial selection, and while
        /// it is true no userid condition is added to the filter. isChk1 is cleared by the first
        /// txtTiming change event, which is ignored, and chkUSB_Checked does nothing while it is
        /// still set.
        /// </summary>
        bool isSelectAllUsers = true,
             isChk1 = true,
             isChk2 = true;

        /// <summary>
        /// Last tree node the user selected. Its Tag is an object array of kind and path. In the
        /// drive modes kind 0 is the root, 1 is a folder and 2 is a file, and the path is relative
        /// to the drive or folder. In the timing mode the kind is always 0 and the path is the full
        /// file path.
        /// </summary>
        TreeViewItem topLevelItem = new TreeViewItem();
        /// <summary>
        /// Created on first use in ImportUsbLogs and kept for later imports.
        /// </summary>
        class_ZKUSB_Management objUsbManager;
        /// <summary>
        /// iTotal is the number of rows the database reports as inserted, and iTotalCount is the
        /// number of rows that matched the filter; both are reset in btnOK_Click and shown as %1
        /// and %2 in the completion message. iDeviceID is set by the device lookup during a USB
        /// import and written to the audit trail.
        /// </summary>
        int iTotal = 0, iTotalCount = 0, iDeviceID = 0;
        /// <summary>
        /// tmpSelect receives a comma-terminated list from Function.TIMING_ToDataTable that
        /// preselects devices in cboDevice. sDeviceSerialNo holds the device_name column returned
        /// by the device lookup.
        /// </summary>
        string tmpSelect = string.Empty,
               sDeviceSerialNo = string.Empty;

        /// <summary>
        /// These signatures match NewWindowThread, ErrorMessageThread and
        /// DependencyObject.SetValue, so each of them can be passed to Dispatcher.Invoke and run on
        /// the UI thread when called from a worker.
        /// </summary>
        delegate bool SerialPromptDelegate(int iStatus, string sSerialNo);
        delegate void ErrorListDelegate(List<string> _devMissing, List<string> _devActFailed);
        delegate void SetPropertyDelegate(DependencyProperty dp, object value);
        #endregion

        #region Init

        /// <summary>
        /// Init_Status runs after Init_Label. That order lets MoveToSection(0) replace the header
        /// Init_Label gave groupBox1 with the in-this-PC text that USBTreeView_Selected compares
        /// against.
        /// </summary>
        public winDownloadAttUSB()
        {
            InitializeComponent();
            TreeViewHelpers.ControlInvoker.ApplyWindowSettings(this);
            // Bindings in the window resolve against the main window instance.
            this.DataContext = MainWindow.objMainWindow;

            Init_Label();
            Init_Status();

            // Starts the user selection empty with the three columns the popup receives.
            dTableUser.Columns.Clear();
            dTableUser.Columns.Add("user_id");
            dTableUser.Columns.Add("user_code");
            dTableUser.Columns.Add("user_name");
        }

        /// <summary>
        /// Fills every caption from the multilingual lookup. The keys are the only link between
        /// these texts and the code that later compares them.
        /// </summary>
        private void Init_Label()
        {
            // When every user is selected the box shows the all-users caption instead of a list of
            // names.
            if (isSelectAllUsers) { txtUserID.Text = clsFuncs.PopulateMultilangual("M7210"); }   // All users

            this.Title = clsFuncs.PopulateMultilangual("201");  // Download Device's Attendance Logs
            groupBox1.Header = clsFuncs.PopulateMultilangual("7251"); // USB Pendrive

            tblUSB.Text = clsFuncs.PopulateMultilangual("7254") + ":";  // Drives in this PC
            tblUSBPath.Text = clsFuncs.PopulateMultilangual("7255") + ":";  // Drives outside of this PC
            tblTiming.Text = clsFuncs.PopulateMultilangual("7252") + ":";
            btnUSBPath.Content = clsFuncs.PopulateMultilangual("7259"); // Browse...
            btnTiming.Content = clsFuncs.PopulateMultilangual("7259"); // Browse...
            // The default timing folder is TimingData under the startup path. isChk1 makes
            // txtTiming_EditValueChanged ignore the first change it sees.
            txtTiming.Text = SystemSettings.StartupPath + "\\TimingData";
            btn.Content = clsFuncs.PopulateMultilangual("7260"); // Refresh...

            grcNo.Header = clsFuncs.PopulateMultilangual("319");
            grcUserID.Header = clsFuncs.PopulateMultilangual("320");
            grcUsername.Header = clsFuncs.PopulateMultilangual("K02270");
            grcClocking.Header = clsFuncs.PopulateMultilangual("7258");    // Clocking Date
            grcTransaction.Header = clsFuncs.PopulateMultilangual("7293");    // Device transaction time

            grpBox.Header = clsFuncs.PopulateMultilangual("630");   // Modify attendance data before updating
            tblDateRange.Text = clsFuncs.PopulateMultilangual("637");    // Date Range
            tblUserID.Text = clsFuncs.PopulateMultilangual("320");  // User ID

            chkCreateUser.Content = clsFuncs.PopulateMultilangual("K04466");
            chkAttnPhoto.Content = clsFuncs.PopulateMultilangual("K04531");
            tblSelectedDevice.Text = clsFuncs.PopulateMultilangual("K04734"); // Selected Device:

            btnOK.Content = clsFuncs.PopulateMultilangual("1");
            btnCancel.Content = clsFuncs.PopulateMultilangual("2");
        }

        /// <summary>
        /// Any exception here is logged and the window stays open with whatever was already set up.
        /// </summary>
        private void Init_Status()
        {
            try
            {
                Init_DriveList();

                clsCommon.SetTimeFormat(txtStartTime, txtEndTime);

                // The default range runs from the first of the current month to tomorrow, so
                // records made today fall inside it.
                datStart.DisplayDate_FirstDayOfMonth();
                datEnd.DisplayDate(DateTime.Now.AddDays(1));

                // Loaded once per window; both import paths bind this same list.
                listWorkCode = clsFuncs.List_GetWorkCode();

                // Gives the grid a schema before any import. The imports recreate this table with
                // an extra checksum column.
                dTableLogs = new DataTable();
                dTableLogs.Columns.Add("No", typeof(int));
                dTableLogs.Columns.Add("SerialNo", typeof(string));
                dTableLogs.Columns.Add("ID", typeof(string));
                dTableLogs.Columns.Add("userid", typeof(string));
                dTableLogs.Columns.Add("username", typeof(string));
                dTableLogs.Columns.Add("checktime_date", typeof(string));
                dTableLogs.Columns.Add("checktime", typeof(DateTime));
                dTableLogs.Columns.Add("transaction_time", typeof(string));
                dTableLogs.Columns.Add("WorkCode", typeof(string));    //Work Code
                dTableLogs.Columns.Add("VerifyType", typeof(string));  //Verify Type
                dTableLogs.Columns.Add("checktype", typeof(string));   //Clocking Type

                // Starts in the in-this-PC mode. With no drive chosen yet, Display_InThisPC
                // returns at once and the tree stays empty.
                MoveToSection(0);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "Init_Status", "", ex.ToString());
            }
        }

        /// <summary>
        /// Lists only removable drives, each added as its root path such as E:\. btn_Click calls it
        /// again to refresh.
        /// </summary>
        private void Init_DriveList()
        {
            // Clearing first keeps a refresh from showing duplicate drives.
            cboDriveName.Items.Clear();

            DriveInfo[] ldrivesList = DriveInfo.GetDrives();

            foreach (DriveInfo ldriveInfo in ldrivesList)
            {
                if (ldriveInfo.DriveType == DriveType.Removable)
                {
                    cboDriveName.Items.Add(ldriveInfo.RootDirectory.ToString());
                }
            }
        }

        #endregion

        #region Display Tab

        /// <summary>
        /// Every listing starts from an empty tree. 0 is the drive in this PC, 1 is the timing
        /// folder, and any other value is the outside folder.
        /// </summary>
        private void DisplayTabAccordingly(int iTypeID)
        {
            USBTreeView.Items.Clear();

            // in this PC / drives(tab)
            if (iTypeID == 0)
            {
                Display_InThisPC();
            }
            // browse(tab)
            else if (iTypeID == 1)
            {
                Display_Browse();
            }
            // out of this PC(tab)
            else
            {
                Display_OutOfThisPC();
            }
        }

        /// <summary>
        /// Builds one root node for the chosen drive. Under it go folder nodes (kind 1) and file
        /// nodes (kind 2) for the top-level entries whose paths contain ATTLOG or ATTDATA. Each
        /// node keeps its path relative to the drive root.
        /// </summary>
        private void Display_InThisPC()
        {
            String fullPath = String.Empty;
            String fullFiles = String.Empty;

            try
            {
                // No drive chosen, for example right after startup: leave the tree empty.
                if (cboDriveName.Text.Trim() == string.Empty)
                {
                    return;
                }

                TreeViewItem tItem = new TreeViewItem();
                // The caption is the drive text without its last character, in parentheses, so E:\
                // shows as (E:).
                tItem = clsFuncs.InitTreeViewItem(" (" +
                                                  cboDriveName.Text.Trim().Remove(cboDriveName.Text.ToString().Length - 1) + ")",
                                                  "/Ingress;component/Resources/PIC-037-1.png",
                                                  false, false);
                // Kind 0 makes USBTreeView_Selected clear the grid instead of importing.
                tItem.Tag = new object[] { 0, "" };
                USBTreeView.ItemContainerStyle = FindResource("LevelIndentStyle") as Style;
                USBTreeView.Items.Add(tItem);

                // Only the first level of folders is read; subfolders are not searched.
                string[] dirs = Directory.GetDirectories(cboDriveName.Text.Trim());
                foreach (var s in dirs)
                {
                    // The drive prefix is cut off by its length, so E:\ATTLOG1 is stored as
                    // ATTLOG1. ImportUsbLogs puts the drive text back in front of it later.
                    if (s.Contains("ATTLOG") || s.Contains("ATTDATA"))
                        fullPath = fullPath + s.Remove(0, cboDriveName.Text.ToString().Trim().Length) + ",";
                }
                // The names are gathered into one comma-joined string and split again below. The
                // trailing comma is removed first so the split gives no empty entry.
                fullPath = fullPath != String.Empty ? fullPath.Remove(fullPath.Length - 1) : fullPath;

                if (!String.IsNullOrEmpty(fullPath))
                {
                    String[] fileSplit = fullPath.Split(',');
                    foreach (var s in fileSplit)
                    {
                        TreeViewItem F1 = new TreeViewItem();
                        F1 = clsFuncs.InitTreeViewItem(s, "/Ingress;component/Resources/PIC-335.png", false);
                        F1.Tag = new object[] { 1, s };
                        F1.ItemContainerStyle = FindResource("LevelIndentStyle1") as Style;
                        tItem.Items.Add(F1);
                    }
                }

                // Files at the drive root are matched by the same name test and become kind 2
                // nodes.
                string[] fileEntries = Directory.GetFiles(cboDriveName.Text.Trim(), "*");
                foreach (var l in fileEntries)
                {
                    if (l.Contains("ATTLOG") || l.Contains("ATTDATA"))
                        fullFiles = fullFiles + l.Remove(0, cboDriveName.Text.ToString().Trim().Length) + ",";
                }
                fullFiles = fullFiles != String.Empty ? fullFiles.Remove(fullFiles.Length - 1) : fullFiles;

                if (!String.IsNullOrEmpty(fullFiles))
                {
                    String[] fileSplit = fullFiles.Split(',');
                    foreach (var s in fileSplit)
                    {
                        TreeViewItem F1 = new TreeViewItem();
                        F1 = clsFuncs.InitTreeViewItem(s, "/Ingress;component/Resources/PIC-336.png", false);
                        F1.Tag = new object[] { 2, s };
                        F1.ItemContainerStyle = FindResource("LevelIndentStyle2") as Style;
                        tItem.Items.Add(F1);
                    }
                }

                // The root node is expanded and selected so its children show at once. Selecting
                // it raises USBTreeView_Selected with kind 0.
                tItem.ItemContainerStyle = FindResource("LevelIndentStyle") as Style;
                tItem.IsExpanded = true;
                tItem.IsSelected = true;

                // Message 7266 tells the user that neither a matching folder nor a matching file
                // was found.
                if (String.IsNullOrEmpty(fullPath) && String.IsNullOrEmpty(fullFiles))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("7266"),
                                   SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "Display_InThisPC", "", ex.ToString());
            }
        }

        /// <summary>
        /// Builds nineteen yyMM strings: the current month shifted by minus nine to plus nine
        /// years. Each is a two-digit year followed by the current month number, so only extensions
        /// that contain the current month with a year in that span are listed.
        /// </summary>
        private void Display_Browse()
        {
            string sExtension1 = DateTime.Now.AddYears(-1).ToString("yyMM"),
                   sExtension2 = DateTime.Now.AddYears(-2).ToString("yyMM"),
                   sExtension3 = DateTime.Now.AddYears(-3).ToString("yyMM"),
                   sExtension4 = DateTime.Now.AddYears(-4).ToString("yyMM"),
                   sExtension5 = DateTime.Now.AddYears(-5).ToString("yyMM"),
                   sExtension6 = DateTime.Now.AddYears(-6).ToString("yyMM"),
                   sExtension7 = DateTime.Now.AddYears(-7).ToString("yyMM"),
                   sExtension8 = DateTime.Now.AddYears(-8).ToString("yyMM"),
                   sExtension9 = DateTime.Now.AddYears(-9).ToString("yyMM"),
                   sExtension10 = DateTime.Now.ToString("yyMM"),
                   sExtension11 = DateTime.Now.AddYears(1).ToString("yyMM"),
                   sExtension12 = DateTime.Now.AddYears(2).ToString("yyMM"),
                   sExtension13 = DateTime.Now.AddYears(3).ToString("yyMM"),
                   sExtension14 = DateTime.Now.AddYears(4).ToString("yyMM"),
                   sExtension15 = DateTime.Now.AddYears(5).ToString("yyMM"),
                   sExtension16 = DateTime.Now.AddYears(6).ToString("yyMM"),
                   sExtension17 = DateTime.Now.AddYears(7).ToString("yyMM"),
                   sExtension18 = DateTime.Now.AddYears(8).ToString("yyMM"),
                   sExtension19 = DateTime.Now.AddYears(9).ToString("yyMM");

            string[] sExtensionArr = new string[] {
                sExtension1, sExtension2, sExtension3, sExtension4, sExtension5,
                sExtension6, sExtension7, sExtension8, sExtension9, sExtension10,
                sExtension11, sExtension12, sExtension13, sExtension14, sExtension15,
                sExtension16, sExtension17, sExtension18, sExtension19
            };

            // Lists every file directly in the chosen folder. There is no try block here, so a
            // missing folder throws to the caller, which either logs or discards the error.
            string[] dirs = Directory.GetFiles(txtTiming.Text.Trim());
            foreach (var s in dirs)
            {
                string sExtension = Path.GetExtension(s);

                // Contains, not equality, so an extension only has to include one of the strings
                // somewhere.
                if (sExtensionArr.Any(x => sExtension.Contains(x)))
                {
                    TreeViewItem F1 = new TreeViewItem();
                    // The caption drops the folder and its separator. The Tag keeps the full path,
                    // which ImportTimingLogs opens as it is.
                    F1 = clsFuncs.InitTreeViewItem(s.Remove(0, txtTiming.Text.ToString().Trim().Length + 1), "/Ingress;component/Resources/PIC-335.png", false);
                    F1.Tag = new object[] { 0, s };
                    USBTreeView.ItemContainerStyle = FindResource("LevelIndentStyle") as Style;
                    USBTreeView.Items.Add(F1);
                    F1.ItemContainerStyle = FindResource("LevelIndentStyle1") as Style;
                }
            }

            // Message 7267 is shown when no file in the folder matched.
            if (USBTreeView.Items.Count == 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("7267"),
                                   SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Lists files, with no folder nodes, from the folder typed or picked in txtUSBPath. It
        /// also accepts names containing .dat, and names the root node after the folder's last
        /// segment.
        /// </summary>
        private void Display_OutOfThisPC()
        {
            String fullFiles = String.Empty;

            try
            {
                // The root node carries kind 0, so selecting it clears the grid.
                TreeViewItem tItem = new TreeViewItem();
                tItem = clsFuncs.InitTreeViewItem(new DirectoryInfo(txtUSBPath.Text.Trim()).Name, "/Ingress;component/Resources/PIC-037-1.png",
                                                  false, false);
                tItem.Tag = new object[] { 0, "" };
                USBTreeView.ItemContainerStyle = FindResource("LevelIndentStyle") as Style;
                USBTreeView.Items.Add(tItem);

                string[] fileEntries = Directory.GetFiles(txtUSBPath.Text.Trim(), "*");
                foreach (var l in fileEntries)
                {
                    // The folder text usually lacks a trailing separator, so each relative name
                    // keeps a leading backslash, for example \log.dat.
                    if (l.Contains("ATTLOG") || l.Contains("ATTDATA") || l.Contains(".dat"))
                        fullFiles = fullFiles + l.Remove(0, txtUSBPath.Text.Trim().Length) + ",";
                }
                fullFiles = fullFiles != String.Empty ? fullFiles.Remove(fullFiles.Length - 1) : fullFiles;

                if (!String.IsNullOrEmpty(fullFiles))
                {
                    String[] fileSplit = fullFiles.Split(',');
                    foreach (var s in fileSplit)
                    {
                        TreeViewItem F1 = new TreeViewItem();

                        // Only the caption drops that leading backslash. The Tag keeps it, so
                        // joining it to the folder text in ImportUsbLogs rebuilds a valid path.
                        if (s.StartsWith("\\"))
                            F1 = clsFuncs.InitTreeViewItem(s.Substring(1), "/Ingress;component/Resources/PIC-336.png", false);
                        else
                            F1 = clsFuncs.InitTreeViewItem(s, "/Ingress;component/Resources/PIC-336.png", false);

                        F1.Tag = new object[] { 2, s };
                        F1.ItemContainerStyle = FindResource("LevelIndentStyle2") as Style;
                        tItem.Items.Add(F1);
                    }
                }

                tItem.ItemContainerStyle = FindResource("LevelIndentStyle") as Style;
                tItem.IsExpanded = true;
                tItem.IsSelected = true;

                // Message 7266 appears when no file matched.
                if (String.IsNullOrEmpty(fullFiles))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("7266"),
                                   SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch { }
        }

        #endregion

        #region Import

        /// <summary>
        /// Reads the decoded log file twice on a BackgroundWorker. The first pass takes the serial
        /// number from the first chunk and makes sure it belongs to a registered, activated device,
        /// asking the user to register it if needed. The second pass decodes the whole file and
        /// turns each tab-separated row into a grid row. The completion handler binds the result
        /// and unlocks the window.
        /// </summary>
        private void ImportUsbLogs(bool isFolder, bool isInThisPC)
        {
            // A new table per import keeps rows from an earlier file out of the grid. The checksum
            // column is left empty here, so SaveAuditData computes the checksum itself.
            dTableLogs = new DataTable();
            dTableLogs.Columns.Add("No", typeof(int));
            dTableLogs.Columns.Add("SerialNo", typeof(string));
            dTableLogs.Columns.Add("ID", typeof(string));
            dTableLogs.Columns.Add("userid", typeof(string));
            dTableLogs.Columns.Add("username", typeof(string));
            dTableLogs.Columns.Add("checktime_date", typeof(string));
            dTableLogs.Columns.Add("checktime", typeof(DateTime));
            dTableLogs.Columns.Add("transaction_time", typeof(string));
            dTableLogs.Columns.Add("WorkCode", typeof(string));    //Work Code
            dTableLogs.Columns.Add("checksum", typeof(string));
            dTableLogs.Columns.Add("VerifyType", typeof(string));  //Verify Type
            dTableLogs.Columns.Add("checktype", typeof(string));   //Clocking Type

            string sSelectedPath = string.Empty,
                   sFullPath = string.Empty,
                   sFilePath = string.Empty,
                   sSerialNo = string.Empty,
                   sFullData = string.Empty;
            int iImportDeviceID = 0;
            bool isActivate = false;

            try
            {
                // Mouse input stays blocked until the worker's completion handler calls
                // EnableGrid(true).
                EnableGrid(false);

                if (objUsbManager == null)
                    objUsbManager = new class_ZKUSB_Management();

                // Tag element 1 is the path relative to the drive or folder, and isInThisPC
                // chooses which prefix goes in front of it.
                sSelectedPath = ((object[])topLevelItem.Tag)[1].ToString();
                sFullPath = isInThisPC ? cboDriveName.Text.Trim() + sSelectedPath : txtUSBPath.Text.Trim() + sSelectedPath;

                // A folder node uses the first *.dat file inside it. If there is none, sFilePath
                // stays empty, both reads return empty text, the serial is blank and
                // NewWindowThread shows message 7296.
                if (isFolder)
                {
                    string[] fileEntries = Directory.GetFiles(sFullPath, "*.dat");
                    if (fileEntries.Length != 0)
                        sFilePath = fileEntries[0];
                }
                else
                    sFilePath = sFullPath;

                barProgress.Visibility = Visibility.Visible;
                // The progress helpers build their own delegate, so null is enough here.
                SetPropertyDelegate updatePbDelegate = null;
                UpdateProgressValue(updatePbDelegate, 0);

                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (s, args) =>
                    {
                        // Called on the worker thread itself, before any date in the file is
                        // parsed.
                        clsCommon.SetLocale();

                        using (DataTable dTableUsers = clsSQL.User_GetUser())
                        {
                            // true stops after the first chunk that decodes to at least one
                            // nonzero byte, which is enough to read the serial.
                            sFullData = ReadAttLogFile(sFilePath, true);
                            string[] sLines = sFullData.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                            for (int i = 0; i < sLines.Length; i++)
                            {
                                string[] sFields = sLines[i].Trim().Split('\t');
                                // The serial is the second tab field when there is one; otherwise
                                // it is the whole trimmed line.
                                sSerialNo = sFields.Length > 1 ? sFields[1] : sFields[0];

                                using (DataTable dTableDevice = clsSQL.Device_GetDeviceIDName(sSerialNo))
                                {
                                    if (dTableDevice.Rows.Count > 0)
                                    {
                                        // Sets the window field, used later for the audit trail,
                                        // and the local that drives the checks below.
                                        iDeviceID = iImportDeviceID = clsCommon.ToInt(dTableDevice.Rows[0]["device_id"]);
                                        sDeviceSerialNo = dTableDevice.Rows[0]["device_name"].ToString();
                                    }
                                }

                                // Unknown device: ask to register it. If registration succeeds,
                                // i-- repeats the same line so the lookup finds the new device. If
                                // the user declines, break leaves isActivate false and the import
                                // ends.
                                if (iImportDeviceID == 0)
                                {
                                    if (NewWindowThread(0, sSerialNo))
                                        i--;
                                    else
                                        break;
                                }
                                else if (!clsFuncs.IsDeviceActivationValid(iImportDeviceID, sSerialNo))
                                {
                                    if (NewWindowThread(1, sSerialNo))
                                        i--;
                                    else
                                        break;
                                }
                                else
                                {
                                    isActivate = true;
                                    break;
                                }
                            }

                            // Returning here leaves dTableLogs empty. The completion handler still
                            // runs and binds the empty table.
                            if (!isActivate)
                                return;

                            sFullData = ReadAttLogFile(sFilePath, false);
                            string[] sRows = sFullData.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                            int iRowCount = sRows.Length;
                            UpdateProgressMaximum(updatePbDelegate, iRowCount);

                            // Row 0 is skipped because the first pass took the serial number from
                            // the first line.
                            for (int i = 0; i < iRowCount; i++)
                            {
                                if (i != 0)
                                {
                                    // Field order in each row: 0 user code, 1 time, 2 machine ID,
                                    // 3 verify type, 4 check type, 5 work code. Rows with two or
                                    // fewer fields, such as a trailing blank line, add nothing but
                                    // still count toward progress.
                                    string[] sFields = sRows[i].Split('\t');

                                    if (sFields.Length > 2)
                                    {
                                        DateTime dTime = clsCommon.ToDateTime(sFields[1].Trim());

                                        DataRow dRowAttLogs = dTableLogs.NewRow();
                                        // No is the raw line index, so skipped lines leave gaps.
                                        // grcNo_CustomColumnDisplayText shows the row position
                                        // instead.
                                        dRowAttLogs["No"] = i;
                                        dRowAttLogs["SerialNo"] = sSerialNo;
                                        dRowAttLogs["ID"] = sFields[2].Trim();
                                        // Stray CR and LF characters are removed so a user code
                                        // split across line endings still matches.
                                        dRowAttLogs["userid"] = sFields[0].Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();

                                        // Looks up the user code in the user table loaded once for
                                        // this import; unknown codes get an empty name.
                                        DataRow[] dRowUser = dTableUsers.Select("user_code = '" + sFields[0].Trim() + "'");
                                        dRowAttLogs["username"] = dRowUser.Length != 0 ? dRowUser[0]["user_name"].ToString() : string.Empty;
                                        // checktime_date is display text and checktime is the
                                        // typed value that DownloadLogs filters on.
                                        // transaction_time keeps the original text, which is what
                                        // gets inserted.
                                        dRowAttLogs["checktime_date"] = clsFuncs.Process_DateTime(dTime, string.Empty, false, true);
                                        dRowAttLogs["checktime"] = dTime;
                                        dRowAttLogs["transaction_time"] = sFields[1].Trim();
                                        dRowAttLogs["WorkCode"] = sFields[5].Trim();
                                        dRowAttLogs["checksum"] = "";
                                        dRowAttLogs["VerifyType"] = sFields[3].Trim();
                                        dRowAttLogs["checktype"] = sFields[4].Trim();
                                        dTableLogs.Rows.Add(dRowAttLogs);
                                    }

                                    // Progress is reported only when CalculateNeedToDisplay allows
                                    // it. The values run up to iRowCount, which the helper above
                                    // set as the bar's maximum.
                                    if (Function.CalculateNeedToDisplay(i + 1, iRowCount))
                                        worker.ReportProgress(i + 1);
                                }
                            }
                        }
                    };
                    worker.ProgressChanged += (s, args) =>
                    {
                        barProgress.Value = args.ProgressPercentage;
                    };
                    worker.RunWorkerCompleted += (s, args) =>
                    {
                        // Setting null first makes the grid rebind to the new table instance.
                        gridControl1.ItemsSource = null;
                        gridControl1.ItemsSource = dTableLogs;
                        ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)gridControl1.Columns["WorkCode"].EditSettings).ItemsSource = listWorkCode;
                        barProgress.Visibility = Visibility.Hidden;
                        Cursor = Cursors.Arrow;
                        EnableGrid(true);
                    };
                    worker.WorkerReportsProgress = true;
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "ImportUsbLogs", "", ex.ToString());
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Imports a timing file on a BackgroundWorker. Function.TIMING_ToDataTable parses it
        /// against the known device serials and fills the activation flag, the device preselection
        /// string and the lists of missing and failed devices through its ref parameters. Any
        /// problems are shown in a dialog, and then the rows are copied into dTableLogs with their
        /// own checksums.
        /// </summary>
        private void ImportTimingLogs()
        {
            dTableLogs = new DataTable();
            dTableLogs.Columns.Add("No", typeof(int));
            dTableLogs.Columns.Add("SerialNo", typeof(string));
            dTableLogs.Columns.Add("ID", typeof(string));
            dTableLogs.Columns.Add("userid", typeof(string));
            dTableLogs.Columns.Add("username", typeof(string));
            dTableLogs.Columns.Add("checktime_date", typeof(string));
            dTableLogs.Columns.Add("checktime", typeof(DateTime));
            dTableLogs.Columns.Add("transaction_time", typeof(string));
            dTableLogs.Columns.Add("WorkCode", typeof(string));    //Work Code
            dTableLogs.Columns.Add("checksum", typeof(string));
            dTableLogs.Columns.Add("VerifyType", typeof(string));  //Verify Type
            dTableLogs.Columns.Add("checktype", typeof(string));   //Clocking Type

            bool isActivate = false;
            string sFileName = string.Empty;
            List<string> _devMissing = new List<string>();
            List<string> _devActFailed = new List<string>();

            try
            {
                EnableGrid(false);

                barProgress.Visibility = Visibility.Visible;
                SetPropertyDelegate updatePbDelegate = null;
                UpdateProgressValue(updatePbDelegate, 0);

                // In timing mode Tag element 1 is already the full file path.
                sFileName = ((object[])topLevelItem.Tag)[1].ToString();
                // Cleared so the parser's appended list describes only this file.
                tmpSelect = string.Empty;

                using (DataTable dTableUsers = clsSQL.User_GetUser())
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (s, args) =>
                        {
                            clsCommon.SetLocale();

                            using (DataTable dTableSerial = clsSQL.Device_GetSerialNo())
                            {
                                // The ref arguments are locals captured by this lambda, so the
                                // parser's results are visible to the checks below and to the
                                // completion handler.
                                using (DataTable dTableTiming = Function.TIMING_ToDataTable(sFileName, dTableSerial, ref isActivate, ref tmpSelect, ref _devMissing, ref _devActFailed))
                                {
                                    if (_devMissing.Count > 0 || _devActFailed.Count > 0)
                                    {
                                        // ErrorMessageThread runs through Dispatcher.Invoke, so
                                        // the worker waits here until the user closes the dialog.
                                        ErrorMessageThread(_devMissing, _devActFailed);
                                    }

                                    // Without an activated device nothing is copied, but the
                                    // completion handler still rebinds the grid.
                                    if (!isActivate)
                                        return;

                                    int iRowCount = dTableTiming.Rows.Count;
                                    UpdateProgressMaximum(updatePbDelegate, dTableTiming.Rows.Count);

                                    for (int i = 0; i < iRowCount; i++)
                                    {
                                        DataRow dRowTiming = dTableTiming.Rows[i];
                                        DateTime dTime = clsCommon.ToDateTime(dRowTiming["checktime"].ToString());

                                        DataRow dRowAttLogs = dTableLogs.NewRow();
                                        // Numbering starts at 0, unlike the USB import, whose
                                        // first data row has index 1.
                                        dRowAttLogs["No"] = i;
                                        dRowAttLogs["SerialNo"] = dRowTiming["SerialNo"].ToString();
                                        dRowAttLogs["ID"] = dRowTiming["machine_no"].ToString();
                                        dRowAttLogs["userid"] = dRowTiming["userid"].ToString();

                                        DataRow[] dRowUser = dTableUsers.Select("user_code = '" + dRowTiming["userid"].ToString() + "'");
                                        dRowAttLogs["username"] = dRowUser.Length != 0 ? dRowUser[0]["user_name"].ToString() : string.Empty;
                                        dRowAttLogs["checktime_date"] = clsFuncs.Process_DateTime(dTime, string.Empty, false, true);
                                        dRowAttLogs["checktime"] = dTime;
                                        dRowAttLogs["transaction_time"] = dRowTiming["checktime"].ToString();
                                        dRowAttLogs["WorkCode"] = dRowTiming["workcode"].ToString();
                                        // The file's own checksum is kept, so SaveAuditData does
                                        // not compute a new one for these rows.
                                        dRowAttLogs["checksum"] = dRowTiming["checksum"].ToString();
                                        dRowAttLogs["VerifyType"] = dRowTiming["verify"].ToString();
                                        dRowAttLogs["checktype"] = dRowTiming["checktype"].ToString();
                                        dTableLogs.Rows.Add(dRowAttLogs);

                                        if (Function.CalculateNeedToDisplay(i + 1, iRowCount))
                                            worker.ReportProgress(i + 1);
                                    }
                                }
                            }
                        };
                        worker.ProgressChanged += (s, args) =>
                        {
                            barProgress.Value = args.ProgressPercentage;
                        };
                        worker.RunWorkerCompleted += (s, args) =>
                        {
                            // Removes the trailing comma, so A,B, becomes A,B, and then preselects
                            // those devices in cboDevice.
                            if (tmpSelect != string.Empty)
                            {
                                tmpSelect = tmpSelect.Remove(tmpSelect.Length - 1, 1);
                                cboDevice.GetDevice(tmpSelect, ",");
                            }

                            // The device selector now narrows which serials DownloadLogs keeps.
                            cboDevice.IsEnabled = true;
                            gridControl1.ItemsSource = null;
                            gridControl1.ItemsSource = dTableLogs;
                            ((DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings)gridControl1.Columns["WorkCode"].EditSettings).ItemsSource = listWorkCode;
                            barProgress.Visibility = Visibility.Hidden;
                            Cursor = Cursors.Arrow;
                            EnableGrid(true);
                        };
                        worker.WorkerReportsProgress = true;
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "ImportTimingLogs", "", ex.ToString());
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region Click

        /// <summary>
        /// Rescans removable drives for the drive list.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Init_DriveList();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "Window_Loaded", "", ex.ToString());
            }
        }

        /// <summary>
        /// Checks the date range, records an audit trail entry and hands the range to DownloadLogs.
        /// It does nothing while the main window reports a server configuration change.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // temporary solution :  prevent open and download at the same time
            if (MainWindow.IsServerConfigurationChange())
            {
                return; //is attempting to change server configuration
            }

            string sDateStart = string.Empty,
                   sTimeStart = string.Empty,
                   sDateEnd = string.Empty,
                   sTimeEnd = string.Empty;

            try
            {
                iTotal = 0;
                iTotalCount = 0;

                // The start and end dates are read from the pickers and the times from the two
                // time editors.
                sDateStart = datStart.DateTime.ToString();
                sDateEnd = datEnd.DateTime.ToString();
                sTimeStart = ((object)txtStartTime.EditValue).ToString();
                sTimeEnd = ((object)txtEndTime.EditValue).ToString();

                // Validate date
                if (sDateStart == string.Empty || sDateEnd == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("7268"),
                                   SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                else
                {
                    // sStart is the start date plus the start time. sEnd is the end date plus the
                    // end time plus one minute, in 24-hour format. With an end time of 17:30, a
                    // record at 17:30:45 still passes the filter's <= test because sEnd is 17:31.
                    string sStart = (clsCommon.ToDate(datStart.DateTime.ToString()) + " " + clsFuncs.ProcessDateTimeFormat(sTimeStart, true));
                    string sEnd = clsCommon.ToDateFormat_24Hour(clsCommon.ToDateTime(clsCommon.ToDate(sDateEnd) + " " + clsFuncs.ProcessDateTimeFormat(sTimeEnd, true)).AddMinutes(1).ToString());

                    // An end before the start shows message 7269 and nothing is imported.
                    if (clsCommon.ToDateTime(sEnd) < clsCommon.ToDateTime(sStart))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("7269"),
                                       SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    Cursor = Cursors.Wait;

                    // Uses the device ID and name from the last USB device lookup. In timing mode
                    // they keep their earlier values, 0 and empty if no USB import has run.
                    clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.device_index.ToString(),
                                              "Import Timing data",
                                              iDeviceID.ToString(),
                                              sDeviceSerialNo,
                                              "",
                                              "",
                                              "",
                                              objRemark: "Import Timing data from Device " + sDeviceSerialNo);

                    EnableGrid(false);

                    // DownloadLogs starts its own worker and returns at once.
                    DownloadLogs(sStart, sEnd);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "btnOK_Click", null, ex.ToString());
            }

            EnableGrid(true);
            Cursor = Cursors.Arrow;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the user picker with the current selection and all-users flag. On OK it takes back
        /// the flag, the chosen user table and the comma-joined names for the text box.
        /// </summary>
        private void btnUserID_Click(object sender, RoutedEventArgs e)
        {
            Ingress.reports.popup.wUser winPopup = new Ingress.reports.popup.wUser(dTableUser, txtUserID.Text.Trim(), isSelectAllUsers, true, false, false);
            var result = winPopup.ShowDialog();

            if (result == true)
            {
                isSelectAllUsers = winPopup.AllSelected;
                dTableUser = winPopup.UserInfo;
                txtUserID.Text = String.Join(",", winPopup.UserName);
            }
        }

        /// <summary>
        /// The Selected event bubbles up from any tree item, so e.OriginalSource is the item
        /// actually selected. The mode is chosen by comparing groupBox1's header with the texts
        /// MoveToSection sets, so those keys must stay the same in both places.
        /// </summary>
        private void USBTreeView_Selected(object sender, RoutedEventArgs e)
        {
            // temporary solution :  prevent open and download at the same time
            if (MainWindow.IsServerConfigurationChange())
            {
                return; //is attempting to change server configuration
            }

            Cursor = Cursors.Wait;

            try
            {
                // Kept in the field so the imports and the photo step can read its Tag later.
                topLevelItem = e.OriginalSource as TreeViewItem;
                if (groupBox1.Header.ToString() == clsFuncs.PopulateMultilangual("7254"))    //Pendrive In This PC
                {
                    if (topLevelItem != null)
                    {
                        // Kind 0, the root, clears the grid; kind 1 imports a folder; kind 2
                        // imports a single file.
                        switch (((object[])topLevelItem.Tag)[0].ToString())
                        {
                            case "0":
                                gridControl1.ItemsSource = null;
                                Cursor = Cursors.Arrow;
                                // Returning here resets the cursor. The import paths leave the
                                // wait cursor on until their completion handlers reset it.
                                return;
                            case "1":
                                ImportUsbLogs(true, true);
                                break;
                            case "2":
                                ImportUsbLogs(false, true);
                                break;
                        }
                    }
                }
                else if (groupBox1.Header.ToString() == clsFuncs.PopulateMultilangual("7255"))    //Outside of this PC
                {
                    if (topLevelItem != null)
                    {
                        switch (((object[])topLevelItem.Tag)[0].ToString())
                        {
                            case "0":
                                gridControl1.ItemsSource = null;
                                Cursor = Cursors.Arrow;
                                return;
                            case "1":
                                ImportUsbLogs(true, false);
                                break;
                            case "2":
                                ImportUsbLogs(false, false);
                                break;
                        }
                    }
                }
                else    //Timing Data
                {
                    gridControl1.ItemsSource = null;
                    ImportTimingLogs();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "USBTreeView_Selected", "", ex.ToString());
                Cursor = Cursors.Arrow;
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Shows the row handle plus one instead of the stored No value, so numbering follows the
        /// grid's order without gaps.
        /// </summary>
        private void grcNo_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// checktime_date holds formatted text, so its sort order comes from CompareArabicNumbers
        /// instead of the grid's default comparison.
        /// </summary>
        private void gridControl_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "checktime_date")
            {
                e.Handled = true;
                e.Result = clsFuncs.CompareArabicNumbers(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        /// <summary>
        /// A null edit value, for example while the list is being rebuilt, is ignored; any other
        /// choice lists that drive.
        /// </summary>
        private void cboDriveName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (cboDriveName.EditValue == null)
                {
                    return;
                }

                DisplayTabAccordingly(0);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "cboDriveName_EditValueChanged", "", ex.ToString());
            }
        }

        /// <summary>
        /// The first change is ignored once through isChk1. After that, any non-empty folder is
        /// listed in timing mode.
        /// </summary>
        private void txtTiming_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (isChk1)
            {
                isChk1 = false;
                return;
            }

            try
            {
                if (txtTiming.Text.Trim() == string.Empty)
                {
                    return;
                }

                DisplayTabAccordingly(1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "txtTiming_EditValueChanged", "", ex.ToString());
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Init_Status already showed this mode, so nothing is reloaded while isChk1 is still set.
        /// Later checks switch back to the drive mode and discard any errors.
        /// </summary>
        private void chkUSB_Checked(object sender, RoutedEventArgs e)
        {
            if (isChk1) //dont refresh if the page is 1st display
            {
            }
            else
            {
                try
                {
                    MoveToSection(0);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Switches to timing mode; errors are discarded.
        /// </summary>
        private void chkTiming_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MoveToSection(1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a folder picker. Setting txtTiming raises its change event, which lists the new
        /// folder.
        /// </summary>
        private void btnTiming_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Ingress.Resources.FolderSelectDialog USBPath = new Ingress.Resources.FolderSelectDialog();

                if (USBPath.ShowDialog(IntPtr.Zero))
                {
                    if (!string.IsNullOrWhiteSpace(USBPath.FileName))
                    {
                        txtTiming.Text = USBPath.FileName;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Switches to the outside folder mode; errors are discarded.
        /// </summary>
        private void chkUSBPath_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MoveToSection(2);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same picker for the outside folder. Setting txtUSBPath triggers the listing through
        /// txtUSBPath_EditValueChanged.
        /// </summary>
        private void btnUSBPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Ingress.Resources.FolderSelectDialog USBPath = new Ingress.Resources.FolderSelectDialog();

                if (USBPath.ShowDialog(IntPtr.Zero))
                {
                    if (!string.IsNullOrWhiteSpace(USBPath.FileName))
                    {
                        txtUSBPath.Text = USBPath.FileName;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A blank path is ignored; any other path lists that folder in mode 2.
        /// </summary>
        private void txtUSBPath_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                if (txtUSBPath.Text.Trim() == string.Empty)
                {
                    return;
                }

                DisplayTabAccordingly(2);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "txtUSBPath_EditValueChanged", "", ex.ToString());
            }
        }

        /// <summary>
        /// Only mouse hit testing is switched; the controls are not disabled.
        /// </summary>
        private void EnableGrid(bool isEnabled) // enable gridtop, gridmiddle and gridlast
        {
            GridTop.IsHitTestVisible = isEnabled;
            GridMiddle.IsHitTestVisible = isEnabled;
            GridLast.IsHitTestVisible = isEnabled;
        }

        /// <summary>
        /// Filters dTableLogs on a BackgroundWorker by the chosen devices (timing mode only), the
        /// chosen users and the time window. SaveAuditData saves the matches, and photos from the
        /// drive can be added as well. The completion handler creates missing users, shows the
        /// counts, starts UpdateLog and closes the window.
        /// </summary>
        private void DownloadLogs(string sTimeStart, string sTimeEnd)
        {
            DataTable dTableDone = new DataTable();
            dTableDone.Columns.Add("userid");
            string sFilter = string.Empty;

            try
            {
                // The checkbox states are read on the UI thread before the worker starts, because
                // the worker must not touch controls.
                bool isUserNeededCreate = chkCreateUser.IsChecked == true;
                bool isUserPhotoDownload = chkAttnPhoto.IsChecked == true;

                barProgress.Visibility = Visibility.Visible;
                tblStatus.Visibility = Visibility.Visible;
                tblStatus.Text = clsFuncs.PopulateMultilangual("908"); // Data is being imported, please wait...

                SetPropertyDelegate updatePbDelegate = null;
                UpdateProgressValue(updatePbDelegate, 0);

                if (chkTiming.IsChecked == true)
                {
                    string sDevice = cboDevice.ReturnValue.ToString();

                    // Any selection other than the All Device text is turned into a serial list by
                    // Function.GetSerialNo and placed in an IN clause.
                    if (sDevice != clsFuncs.PopulateMultilangual("7256")) // All Device
                    {
                        string[] sDeviceArr = sDevice.Trim().Split(',');
                        sDevice = Function.GetSerialNo(sDeviceArr);
                        // Each condition ends in AND so the time condition can be appended last to
                        // finish the expression, for example SerialNo IN (...) AND userid IN
                        // ('1','2') AND checktime >= '...' AND checktime <= '...'.
                        sFilter = sFilter + "SerialNo IN (" + sDevice + ") AND ";
                    }
                }

                using (BackgroundWorker bgdWork = new BackgroundWorker())
                {
                    bgdWork.DoWork += (s, args) =>
                    {
                        using (DataTable dTableUsers = clsSQL.User_GetUser())
                        {
                            using (DataTable dTableUserID = GetSelectedUsers())
                            {
                                if (!isSelectAllUsers)
                                {
                                    string sUserIDs = string.Empty;
                                    foreach (DataRow dr in dTableUserID.Rows)
                                    {
                                        // Each user code is quoted and followed by a comma, and
                                        // RemoveLastChar then drops the last one, so '1','2',
                                        // becomes '1','2'.
                                        sUserIDs = sUserIDs + "'" + dr["userid"].ToString() + "',";
                                    }
                                    sFilter = sFilter + "userid IN (" + clsCommon.RemoveLastChar(sUserIDs, 1) + ") AND ";
                                }

                                // checktime is a DateTime column, so the quoted bounds are
                                // converted to dates when the expression is evaluated.
                                sFilter = sFilter + "checktime >= '" + sTimeStart + "' AND checktime <= '" + sTimeEnd + "'";

                                DataRow[] foundRows = dTableLogs.Select(sFilter);

                                // With no matching rows nothing is inserted, and iTotal and
                                // iTotalCount stay 0 for the message.
                                if (foundRows.Length != 0)
                                {
                                    iTotalCount = foundRows.Length;
                                    UpdateProgressMaximum(updatePbDelegate, iTotalCount);
                                    SaveAuditData(foundRows, dTableUsers, dTableDone, bgdWork);
                                }

                                if (isUserPhotoDownload)
                                {
                                    string sPhotoPath = string.Empty;
                                    string sSerialNo = string.Empty;
                                    // Control values are read through Dispatcher.Invoke because
                                    // this code runs on the worker thread.
                                    string sFile = Dispatcher.Invoke(() => ((object[])topLevelItem.Tag)[1].ToString());
                                    string sDrive = Dispatcher.Invoke(() => cboDriveName.Text.Trim());
                                    // The photo folder is the part of the selected path before the
                                    // first underscore, under the drive. A tag path ABC_1 leads to
                                    // the ABC folder on the drive.
                                    string[] sFileName = sFile.Split('_');

                                    if (Directory.Exists(sDrive + "\\" + sFileName[0]))
                                    {
                                        // The first imported row's serial is used for every photo.
                                        sSerialNo = dTableLogs.Rows[0]["SerialNo"].ToString();

                                        if (Directory.Exists(sDrive + "\\" + sFileName[0] + "\\UserPic"))
                                        {
                                            sPhotoPath = sDrive + "\\" + sFileName[0] + "\\UserPic";
                                            string[] fileEntries = Directory.GetFiles(sDrive + "\\" + sFileName[0] + "\\UserPic");
                                            // UserPic and UserPicture are both handled when
                                            // present; AttnPhoto tells them apart by the path it
                                            // receives.
                                            AttnPhoto(sPhotoPath, sSerialNo, sFile, fileEntries, sFileName, sTimeStart, sTimeEnd, sFilter);
                                        }

                                        if (Directory.Exists(sDrive + "\\" + sFileName[0] + "\\UserPicture"))
                                        {
                                            sPhotoPath = sDrive + "\\" + sFileName[0] + "\\UserPicture";
                                            string[] fileEntries = Directory.GetFiles(sDrive + "\\" + sFileName[0] + "\\UserPicture");
                                            AttnPhoto(sPhotoPath, sSerialNo, sFile, fileEntries, sFileName, sTimeStart, sTimeEnd, sFilter);
                                        }
                                    }
                                }
                            }
                        }
                    };
                    bgdWork.ProgressChanged += (s, args) =>
                    {
                        barProgress.Value = args.ProgressPercentage;
                    };
                    bgdWork.RunWorkerCompleted += (s, args) =>
                    {
                        // Runs on the UI thread after the worker and creates a basic user record
                        // for each code SaveAuditData did not find in the user table.
                        if (isUserNeededCreate)
                        {
                            foreach (DataRow dr in dTableDone.Rows)
                            {
                                clsFuncs.CreateSimpleUserInfo(dr["userid"].ToString());
                            }
                        }

                        barProgress.Visibility = Visibility.Hidden;
                        tblStatus.Visibility = Visibility.Hidden;
                        tblStatus.Text = string.Empty;

                        // %1 is the inserted count and %2 is the matched count.
                        string sMsg = clsFuncs.PopulateMultilangual("7273").Replace("%1", iTotal.ToString()).Replace("%2", iTotalCount.ToString());
                        MainWindow.ShowMessageBox(sMsg, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        // UpdateLog starts its own worker and returns, so the window closes while
                        // that processing continues.
                        UpdateLog();
                        this.Close();
                    };
                    bgdWork.WorkerReportsProgress = true;
                    bgdWork.RunWorkerAsync();
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns each photo file into a row holding the user code, serial, a time text built from
        /// the file name, a flag for the folder type and the file bytes as Base64. It keeps the
        /// rows that pass the same filter as the logs and writes them in batches of 25 statements.
        /// </summary>
        private void AttnPhoto(string sFilePath, string sSerialNo, string sFile, string[] fileEntries, string[] sFileName, string sTimeStart,
            string sTimeEnd, string sFilter)
        {
            string[] XFilePicsArray2, oFilePicsArray;
            string p_sqlPhoto = string.Empty,
                   sUserId = string.Empty,
                   photo = string.Empty,
                   base64 = string.Empty,
                   DownloadTime = string.Empty,
                   _tmpsxfilename = string.Empty,
                   FullDirectoryPath = string.Empty;
            int Flag = 0;
            int num1 = 0;

            DataTable dt = new DataTable();
            dt.Columns.Add("userid", typeof(string));
            dt.Columns.Add("SerialNo", typeof(string));
            dt.Columns.Add("checktime", typeof(string));
            dt.Columns.Add("flag", typeof(int));
            dt.Columns.Add("vphoto", typeof(string));

            DataRow dRowAttLogs;
            var query = new StringBuilder();

            try
            {
                if (fileEntries.Length != 0)
                {
                    string sDrive = Dispatcher.Invoke(() => cboDriveName.Text.Trim());
                    // Flag 0 marks UserPic and flag 1 marks UserPicture. Any other path keeps flag
                    // 0 and leaves FullDirectoryPath empty.
                    if (sFilePath == sDrive + "\\" + sFileName[0] + "\\UserPic")
                    {
                        Flag = 0;
                        FullDirectoryPath = sDrive + "\\" + sFileName[0] + "\\UserPic\\";
                    }
                    else if (sFilePath == sDrive + "\\" + sFileName[0] + "\\UserPicture")
                    {
                        Flag = 1;
                        FullDirectoryPath = sDrive + "\\" + sFileName[0] + "\\UserPicture\\";
                    }

                    foreach (string sFilePics in fileEntries)
                    {
                        _tmpsxfilename = Path.GetFileName(sFilePics);

                        // UserPicture names are stamp-user.ext: splitting on - gives the stamp and
                        // user.ext, and splitting that on . gives the user. UserPic names are
                        // stamp.ext and carry no user code.
                        if (Flag == 1)
                        {
                            XFilePicsArray2 = _tmpsxfilename.Split('-');
                            DownloadTime = XFilePicsArray2[1];
                            oFilePicsArray = DownloadTime.Split('.');
                            photo = XFilePicsArray2[0];
                        }
                        else
                        {
                            oFilePicsArray = _tmpsxfilename.Split('.');
                            photo = oFilePicsArray[0];
                        }

                        // The five inserts turn 12345678901234 into 1234-56-78:90:12.34. A stem
                        // shorter than 12 characters makes Insert throw, and the catch below logs
                        // it and ends the whole photo step.
                        photo = photo.Insert(4, "-");
                        photo = photo.Insert(7, "-");
                        photo = photo.Insert(10, ":");
                        photo = photo.Insert(13, ":");
                        photo = photo.Insert(16, ".");
                        sUserId = Flag == 1 ? oFilePicsArray[0] : "";
                        // The whole file is read into memory and stored as Base64 text.
                        byte[] data = File.ReadAllBytes(FullDirectoryPath + _tmpsxfilename);
                        base64 = Convert.ToBase64String(data);

                        dRowAttLogs = dt.NewRow();
                        dRowAttLogs["userid"] = sUserId;
                        dRowAttLogs["SerialNo"] = sSerialNo;
                        dRowAttLogs["checktime"] = photo;
                        dRowAttLogs["flag"] = Flag;
                        dRowAttLogs["vphoto"] = base64;
                        dt.Rows.Add(dRowAttLogs);
                    }

                    if (dt.Rows.Count > 0)
                    {
                        // The log filter is reused here. Its checktime bounds are compared with
                        // this table's string column as text, and its userid condition is compared
                        // with the file-derived user codes.
                        DataRow[] foundRow1 = dt.Select(sFilter);

                        if (foundRow1.Length != 0)
                        {
                            for (int i = 0; i < foundRow1.Length; i++)
                            {
                                query.Append(AppLib.lib.clsSQL.AuditDataPhoto_CreateQuery(foundRow1[i]["SerialNo"].ToString(),
                                                                                          foundRow1[i]["userid"].ToString(),
                                                                                          foundRow1[i]["checktime"].ToString(),
                                                                                          foundRow1[i]["flag"].ToString(),
                                                                                          foundRow1[i]["vphoto"].ToString()));

                                num1++;

                                // Every 25 statements are flushed: MDB databases through
                                // DAOBatchUpdate_Split, others wrapped by ProcessQuery_Photo and
                                // run by SQLUpdateCommand. The builder and counter are then reset.
                                if (num1 == 25)
                                {
                                    if (SystemSettings.Database == DatabaseType.MDB)
                                    {
                                        AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query.ToString());
                                        query.Clear();
                                        num1 = 0;
                                    }
                                    else
                                    {
                                        p_sqlPhoto = Function.ProcessQuery_Photo(query.ToString());
                                        clsCommon.SQLUpdateCommand(p_sqlPhoto);
                                        query.Clear();
                                        num1 = 0;
                                    }
                                }
                            }
                            // Statements left over after the last full batch are written here.
                            if (query.Length > 0)
                            {
                                if (SystemSettings.Database == DatabaseType.MDB)
                                {
                                    AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query.ToString());
                                }
                                else
                                {
                                    p_sqlPhoto = Function.ProcessQuery_Photo(query.ToString());
                                    clsCommon.SQLUpdateCommand(p_sqlPhoto);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "AttnPhoto", "", ex.ToString());
            }
        }

        /// <summary>
        /// Builds two statements per row, one for audit data and one for the device transaction
        /// log, and flushes both every 2000 rows and at the end. It also records user codes missing
        /// from the user table and sets iTotal from the number of audit rows added after the ID
        /// taken before the first insert.
        /// </summary>
        private void SaveAuditData(DataRow[] foundRow1, DataTable dTableUser, DataTable dTableDone, BackgroundWorker worker)
        {
            string sDeviceSerial = string.Empty,
                    sDateTimeStart = string.Empty,
                    sVerifyType = string.Empty,
                    sCheckType = string.Empty,
                    sIssueTime = string.Empty,
                    sWorkCode = string.Empty,
                    sUserID = string.Empty,
                    checksum = string.Empty,
                    sSql = string.Empty,
                    sSql2 = string.Empty;

            int num = 0;

            clsCommon.SetLocale();

            DataRow dRow1;
            var query = new StringBuilder();
            var query1 = new StringBuilder();
            try
            {
                // Taken before any insert, so the count afterwards covers only this import.
                long lngLatestAuid = clsCommon.ToLong(clsSQL.AuditData_GetLatestID()); // in order to get latest download count

                for (int i = 0; i < foundRow1.Length; i++)
                {
                    // Rows without a user code keep the all-zero value; rows with one get the 1900
                    // value.
                    sDateTimeStart = "0000-00-00 00:00:00";

                    sUserID = foundRow1[i]["userid"].ToString();

                    if (sUserID != "" && sUserID != string.Empty)
                    {
                        sDateTimeStart = "1900-01-01 00:00:00";
                        DataRow[] dr = dTableUser.Select("user_code = '" + sUserID + "'");
                        if (dr.Length == 0)
                        {
                            // Locks the row collection and checks before adding, so each unknown
                            // code is added only once.
                            lock (dTableDone.Rows.SyncRoot)
                            {
                                DataRow[] x = dTableDone.Select("userid = '" + sUserID + "'");
                                if (x.Length == 0)
                                {
                                    dRow1 = dTableDone.NewRow();
                                    dRow1["userid"] = sUserID;
                                    dTableDone.Rows.Add(dRow1);
                                }
                            }
                        }
                    }

                    sDeviceSerial = foundRow1[i]["SerialNo"].ToString();
                    sCheckType = foundRow1[i]["checktype"].ToString();
                    sVerifyType = foundRow1[i]["VerifyType"].ToString();
                    sIssueTime = foundRow1[i]["transaction_time"].ToString();
                    // An empty work code becomes 0.
                    sWorkCode = foundRow1[i]["WorkCode"].ToString() == string.Empty ? "0" : foundRow1[i]["WorkCode"].ToString();
                    // Rows from the USB import have a blank checksum, which is computed here from
                    // the issue time, user and serial. Timing rows keep the checksum from their
                    // file.
                    checksum = foundRow1[i]["checksum"].ToString() == "" ? AttendanceAlgorithm.AuditData_GetCheckSum(clsCommon.ToDateTime(sIssueTime), sUserID, sDeviceSerial, "AuditData_Insert") : foundRow1[i]["checksum"].ToString();

                    query.Append(clsSQL.AuditData_CreateQuery(sDeviceSerial, sUserID, sCheckType, sIssueTime, sVerifyType, sWorkCode, sDateTimeStart, checksum, "AuditData_Insert"));
                    query1.Append(clsSQL.TransactionLog_Device(sDeviceSerial, sUserID, clsCommon.ToInt(sCheckType), sIssueTime, clsCommon.ToInt(sVerifyType), clsCommon.ToInt(sWorkCode), sDateTimeStart, Updated: 0));

                    num++;
                    // Both builders are flushed together, so each batch writes the audit rows and
                    // their transaction log rows side by side.
                    if (num == 2000)
                    {
                        if (SystemSettings.Database == DatabaseType.MDB)
                        {
                            AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query.ToString());
                            AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query1.ToString());

                            query.Clear();
                            query1.Clear();
                            num = 0;
                        }
                        else
                        {
                            sSql = Function.ProcessQuery(query.ToString(), true);
                            sSql2 = Function.ProcessQuery(query1.ToString(), false);

                            clsCommon.SQLUpdateCommand(sSql);
                            clsCommon.SQLUpdateCommand(sSql2);

                            query.Clear();
                            query1.Clear();
                            num = 0;
                        }
                    }

                    // Reports progress against the maximum DownloadLogs set to the matched count.
                    if (Function.CalculateNeedToDisplay(i + 1, foundRow1.Length))
                        worker.ReportProgress(i + 1);
                }

                if (query.Length > 0)
                {
                    if (SystemSettings.Database == DatabaseType.MDB)
                    {
                        AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query.ToString());
                        AppLib.core.DatabaseManagement.DAOBatchUpdate_Split(query1.ToString());
                    }
                    else
                    {
                        sSql = Function.ProcessQuery(query.ToString(), true);
                        sSql2 = Function.ProcessQuery(query1.ToString(), false);

                        clsCommon.SQLUpdateCommand(sSql);
                        clsCommon.SQLUpdateCommand(sSql2);
                    }
                }

                // The count of audit rows after the earlier latest ID is the number this run
                // added.
                string sCount = clsSQL.AuditData_GetCountLatestDownload(lngLatestAuid.ToString());
                iTotal = clsCommon.ToInt(sCount);

                // The reported count never exceeds the number of matched rows.
                if (iTotal > foundRow1.Length)
                    iTotal = foundRow1.Length;
            }
            catch { }
        }

        /// <summary>
        /// Starts a worker that loads unprocessed audit rows and their issue time range, then loads
        /// the roster, schedule, user, planner and attendance tables once. Each device's rows go
        /// through ProcessAuditRows, in sequence for MDB and as parallel tasks otherwise. The
        /// progress UI is hidden as soon as the worker starts, because RunWorkerAsync returns at
        /// once.
        /// </summary>
        private void UpdateLog()
        {
            string sUserNameList = string.Empty,
                   sAuditID = string.Empty;

            int iCount = 1;
            bool isRowExisted = false;

            DateTime dTimeStart = DateTime.Now,
                     dTimeEnd = DateTime.Now;

            try
            {
                List<Task> _task = new List<Task>();

                barProgress.Visibility = Visibility.Visible;
                tblStatus.Visibility = Visibility.Visible;
                tblStatus.Text = clsFuncs.PopulateMultilangual("908"); // Data is being imported, please wait...

                SetPropertyDelegate updatePbDelegate = null;

                using (BackgroundWorker mainWorker = new BackgroundWorker())
                {
                    mainWorker.DoWork += (s, args) =>
                    {
                        using (DataTable dTable = AppLib.lib.clsSQL.AuditData_Get_WithoutProcess())
                        {
                            if (dTable != null)
                            {
                                // Fills dTimeStart and dTimeEnd with the earliest and latest issue
                                // times, which bound the planner and attendance queries below.
                                using (DataTable dTableFirstLog = GetDistinctDevices(dTable, ref dTimeStart, ref dTimeEnd))
                                {
                                    UpdateProgressMaximum(updatePbDelegate, dTableFirstLog.Rows.Count);

                                    using (DataTable dTableRoster = AppLib.lib.clsSQL.Roster_All_Get())
                                    {
                                        using (DataTable dTableSche = AppLib.lib.clsSQL.Sche_All_Get())
                                        {
                                            using (DataTable dTableU = AppLib.lib.clsSQL.User_GetUserInfo_RosterInfo(sUserNameList))
                                            {
                                                using (DataTable dTablePlanner = AppLib.lib.clsSQL.Planner_Get(dTimeStart, dTimeEnd))
                                                {
                                                    using (DataTable dTableAttn = AppLib.lib.clsSQL.Attn_Get_Sche(dTimeStart, dTimeEnd))
                                                    {
                                                        foreach (DataRow drowFirstLog in dTableFirstLog.Rows)
                                                        {
                                                            // Each device's unprocessed rows are handled as one
                                                            // group.
                                                            DataRow[] dRows = dTable.Select("deviceserialno = '" + drowFirstLog["DeviceSerialNo"].ToString() + "'");

                                                            if (SystemSettings.Database == DatabaseType.MDB)
                                                            {
                                                                // For MDB each device is processed in turn on this
                                                                // worker thread, with progress advanced per device.
                                                                ProcessAuditRows(dRows, isRowExisted, dTableSche, dTableRoster, dTableU, dTablePlanner, dTableAttn);

                                                                UpdateProgressValue(updatePbDelegate, iCount);
                                                                DoEvents();

                                                                iCount++;
                                                            }
                                                            else
                                                            {
                                                                // Other databases get one task per device, and all
                                                                // tasks share the same lookup tables.
                                                                Task ta = Task.Factory.StartNew(() => ProcessAuditRows(dRows, isRowExisted, dTableSche, dTableRoster, dTableU, dTablePlanner, dTableAttn));
                                                                _task.Add(ta);
                                                            }
                                                        }

                                                        // Polls until every task finishes. foreach with
                                                        // break removes one finished task per pass, so the
                                                        // list is never changed while it is being
                                                        // enumerated. For MDB the list is empty and the loop
                                                        // ends on its first check.
                                                        while (true)
                                                        {
                                                            foreach (var item in _task)
                                                            {
                                                                // Pumps the current thread's dispatcher briefly
                                                                // before each check.
                                                                DoEvents();

                                                                if (item.IsCompleted)
                                                                {
                                                                    UpdateProgressValue(updatePbDelegate, iCount);
                                                                    DoEvents();

                                                                    _task.Remove(item);
                                                                    iCount++;
                                                                    break;
                                                                }
                                                            }

                                                            if (_task.Count == 0)
                                                            {
                                                                break;
                                                            }
                                                        }

                                                        // Drops a trailing two-character separator when the
                                                        // ID list is not empty.
                                                        sAuditID = sAuditID != string.Empty ? sAuditID.Remove(sAuditID.Length - 2, 2) : sAuditID;
                                                        clsSQL.AuditData_UpdateFlag(sAuditID);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    };
                    mainWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(ModuleName, "UpdateLog", "", ex.ToString());
            }

            // Runs straight after RunWorkerAsync returns, so the bar and status text are hidden
            // while the worker is still running.
            barProgress.Visibility = Visibility.Hidden;
            tblStatus.Visibility = Visibility.Hidden;
            tblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Each row must have a valid checksum and an issue time within one day before its download
        /// time. Rows that pass are converted with AttendanceAlgorithm.ConvertAuditData, which
        /// fills the shared lookup buffer dTableDone. Attendance sheet updates are then written in
        /// batches of 500 and attendance date and slot updates in batches of 2000, and the device
        /// serials are flagged as processed.
        /// </summary>
        private void ProcessAuditRows(DataRow[] foundRow1, bool isRowExisted, DataTable dTableSche, DataTable dTableRoster, DataTable dTableU, DataTable dTablePlanner, DataTable dTableAttn)
        {
            string sDeviceSerialNo = string.Empty,
                   tmpWhereID = string.Empty;

            DataTable dTableDone = new DataTable();

            int num = 0;
            int num1 = 0;

            List<AppLib.model.AuditData> auditList = new List<AppLib.model.AuditData>();

            AppLib.lib.clsCommon.SetLocale();

            try
            {
                // The buffer ConvertAuditData writes into; it is flushed to the attendance sheet
                // below.
                dTableDone = clsFuncs.TableBuffer_Init();
                foreach (DataRow drowFirstLog in foundRow1)
                {
                    DateTime cDate = clsCommon.ToDateTime(drowFirstLog["issuetime"].ToString());

                    // Rows whose stored checksum does not match are skipped.
                    if (!AttendanceAlgorithm.AuditData_IsValidCheckSum(cDate, drowFirstLog["checksum"].ToString(), drowFirstLog["userid"].ToString(), drowFirstLog["deviceserialno"].ToString(), "Insert"))
                    {
                        continue;
                    }

                    // Keeps a row only if it was issued within the day before its download time,
                    // ends included. With a download at 10:00, a record at 09:59 the day before
                    // fails because download minus one day is 10:00 that day.
                    if (clsCommon.ToDateTime(drowFirstLog["downloadtime"].ToString()).AddDays(-1) > cDate || clsCommon.ToDateTime(drowFirstLog["downloadtime"].ToString()) < cDate)
                    {
                        continue;
                    }

                    AppLib.model.AuditData a = new AppLib.model.AuditData();
                    a.id = drowFirstLog["ID"].ToString();
                    a.cDate = cDate;
                    // UpdateLog always passes false here.
                    a.isKeep = isRowExisted;
                    a.workcode = drowFirstLog["workcode"].ToString();
                    a.userid = drowFirstLog["userid"].ToString();
                    a.checktype = drowFirstLog["checktype"].ToString();
                    a.serialno = drowFirstLog["deviceserialno"].ToString();
                    int[] lResult = new int[] { -1, -1, -1 };
                    AttendanceAlgorithm.ConvertAuditData(a, dTableSche, dTableRoster, dTableU, dTablePlanner, dTableAttn, dTableDone, lResult, true);

                    // The serial is added once per row, so repeats are kept. The trailing comma
                    // and space are removed before the flag update, so S1, S1, becomes S1, S1.
                    sDeviceSerialNo = sDeviceSerialNo + drowFirstLog["deviceserialno"].ToString() + ", ";
                    auditList.Add(a);
                }

                foreach (DataRow dr in dTableDone.Rows)
                {
                    tmpWhereID = tmpWhereID + AppLib.lib.clsSQL.AttnSheet_UpdateAttnTime_Get(dr);
                    ++num;
                    ++num1;

                    // num resets after each flush and num1 counts every row, so 1200 rows flush at
                    // 500, 1000 and 1200.
                    if (num == 500 || num1 == dTableDone.Rows.Count)
                    {
                        AppLib.lib.clsSQL.AttnSheet_UpdateAttnTime_Set(tmpWhereID);
                        num = 0;
                        tmpWhereID = string.Empty;
                    }
                }

                tmpWhereID = "";
                num = 0;
                num1 = 0;

                //update audit's attn_date and attn_slot
                foreach (AppLib.model.AuditData audi in auditList)
                {
                    // Each statement sets one audit row's attendance date in yyyy-MM-dd form and
                    // its slot, keyed by the row ID.
                    tmpWhereID = tmpWhereID + "UPDATE auditdata SET attn_date = '" + audi.attendDate.ToString("yyyy-MM-dd")
                                     + "', attn_slot = '" + audi.attendSlot.ToString()
                                     + "' WHERE id = '" + audi.id + "';";
                    ++num;
                    ++num1;
                    // The same pattern with batches of 2000 and a final flush on the last entry.
                    if (num == 2000 || num1 == auditList.Count)
                    {
                        AppLib.lib.clsSQL.AuditData_Update_AttnSlot_AttnDate(tmpWhereID);
                        num = 0;
                        tmpWhereID = string.Empty;
                    }
                }

                sDeviceSerialNo = sDeviceSerialNo != string.Empty ? sDeviceSerialNo.Remove(sDeviceSerialNo.Length - 2, 2) : sDeviceSerialNo;
                AppLib.lib.clsSQL.AuditData_UpdateFlag(sDeviceSerialNo);
            }
            catch { }
        }

        /// <summary>
        /// Copies user_code into a userid column. When every user is selected it returns only the
        /// header, and DownloadLogs adds no user condition in that case.
        /// </summary>
        private DataTable GetSelectedUsers()
        {
            DataTable dTableUserID = new DataTable();
            dTableUserID.Columns.Add("userid", typeof(string));

            if (!isSelectAllUsers)
            {   //if all users = true, pass the datatable only with header
                DataRow dRow1;
                foreach (DataRow dr in dTableUser.Rows)
                {
                    dRow1 = dTableUserID.NewRow();
                    dRow1["userid"] = dr["user_code"];
                    dTableUserID.Rows.Add(dRow1);
                }
            }

            return dTableUserID;
        }

        /// <summary>
        /// Pushes a nested frame on the current thread's dispatcher and queues a
        /// Background-priority callback that ends it, so pending higher-priority work runs before
        /// this returns.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                     new SendOrPostCallback(arg => (arg as DispatcherFrame).Continue = false),
                                                     frame);
            Dispatcher.PushFrame(frame);
        }

        #region Async

        /// <summary>
        /// From a worker thread it runs itself on the UI thread with Dispatcher.Invoke and converts
        /// the returned object to bool. Status 0 offers to register the unknown serial and returns
        /// true only when the add-device window closes with true. Status 1 shows an activation
        /// notice and always returns false.
        /// </summary>
        protected bool NewWindowThread(int iStatus, string sSerialNo)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke passes iStatus as the first argument and the serial in the array that
                // follows, matching SerialPromptDelegate's order.
                var temp = this.Dispatcher.Invoke(DispatcherPriority.Normal, new SerialPromptDelegate(NewWindowThread), iStatus, new object[] { sSerialNo });

                return clsCommon.ToBoolean(temp);
            }
            else
            {
                bool result = false;
                try
                {
                    switch (iStatus)
                    {
                        case 0:
                            string sMsg = String.Empty;

                            // A blank serial shows message 7296 alone. Otherwise two messages and
                            // the serial appear on separate lines.
                            if (String.IsNullOrWhiteSpace(sSerialNo))
                                sMsg = clsFuncs.PopulateMultilangual("7296");
                            else
                                sMsg = clsFuncs.PopulateMultilangual("K07706") + Environment.NewLine + clsFuncs.PopulateMultilangual("7297") + Environment.NewLine + sSerialNo;

                            wCustomMessageBox.MessageBoxContent model = new wCustomMessageBox.MessageBoxContent()
                            {
                                Title = SystemSettings.SoftwareName,
                                Description = sMsg,
                                Image = MessageBoxImage.Asterisk,
                                Button1 = clsFuncs.PopulateMultilangual("1"),
                                Button2 = clsFuncs.PopulateMultilangual("2")
                            };

                            var dialog = new wCustomMessageBox(model);

                            // Only the first button continues to the add-device window, which
                            // opens with the serial already filled in.
                            if (dialog.ShowDialog() == true)
                            {
                                var obj = new Ingress.Device.wAddDevice.ObjAddDeviceSelection
                                {
                                    DeviceTypeID = "2",
                                    DeviceSerialNo = sSerialNo,
                                    CommModeTypeID = "1"
                                };

                                var messageBox = new Ingress.Device.wAddDevice(obj);
                                var msgAnswer = messageBox.ShowDialog();

                                if (msgAnswer == true)
                                    result = true;
                            }

                            break;
                        // The model and dialog variables declared in case 0 are reused; result
                        // stays false.
                        case 1:
                            model = new wCustomMessageBox.MessageBoxContent()
                            {
                                Title = SystemSettings.SoftwareName,
                                Description = clsFuncs.PopulateMultilangual("K07707"),
                                Image = MessageBoxImage.Asterisk,
                                Button1 = clsFuncs.PopulateMultilangual("1")
                            };

                            dialog = new wCustomMessageBox(model);
                            dialog.ShowDialog();
                            break;
                    }
                }
                catch { }

                return result;
            }
        }

        /// <summary>
        /// Runs itself on the UI thread when called from a worker, then lists missing devices and
        /// failed activations in one dialog. A single entry follows its heading directly, while
        /// several each go on their own line after a dash. ["A"] gives heading + A, and ["A","B"]
        /// gives heading, then "- A", then "- B".
        /// </summary>
        protected void ErrorMessageThread(List<string> _devMissing, List<string> _devActFailed)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ErrorListDelegate(ErrorMessageThread), _devMissing, new object[] { _devActFailed });
            }
            else
            {
                try
                {
                    string sMsg = string.Empty;
                    if (_devMissing.Count > 0)
                    {
                        sMsg = sMsg + clsFuncs.PopulateMultilangual("K07695") + "." + Environment.NewLine + clsFuncs.PopulateMultilangual("K07699") + ":" + Environment.NewLine;
                        for (int i = 0; i < _devMissing.Count; i++)
                        {
                            if (_devMissing.Count == 1)
                                sMsg += _devMissing[i];
                            else
                                sMsg = sMsg + Environment.NewLine + "-" + " " + _devMissing[i];
                        }
                    }
                    if (_devActFailed.Count > 0)
                    {
                        sMsg = sMsg + clsFuncs.PopulateMultilangual("7286") + "." + Environment.NewLine + clsFuncs.PopulateMultilangual("7300") + ":" + Environment.NewLine;
                        for (int i = 0; i < _devActFailed.Count; i++)
                        {
                            if (_devActFailed.Count == 1)
                                sMsg += _devActFailed[i];
                            else
                                sMsg = sMsg + Environment.NewLine + "-" + " " + _devActFailed[i];
                        }
                    }

                    // Both lists were empty, so no dialog is shown.
                    if (String.IsNullOrWhiteSpace(sMsg))
                        return;

                    wCustomMessageBox.MessageBoxContent model = new wCustomMessageBox.MessageBoxContent()
                    {
                        Title = SystemSettings.SoftwareName,
                        Description = sMsg,
                        Image = MessageBoxImage.Asterisk,
                        Button1 = clsFuncs.PopulateMultilangual("1"),
                    };

                    var dialog = new wCustomMessageBox(model);
                    dialog.ShowDialog();
                }
                catch { }
            }
        }

        #endregion

        /// <summary>
        /// Wraps barProgress.SetValue and runs it with Dispatcher.Invoke at Background priority, so
        /// worker threads can call it. The parameter passed in is replaced, which is why callers
        /// can pass null.
        /// </summary>
        private void UpdateProgressValue(SetPropertyDelegate updatePbDelegate, int iValue)
        {
            try
            {
                updatePbDelegate = new SetPropertyDelegate(barProgress.SetValue);
                base.Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)(iValue) });
            }
            catch (Exception E)
            {
                clsFuncs.WriteErrorLog(ModuleName, "barProgress", "", E.ToString());
            }
        }

        /// <summary>
        /// Same as UpdateProgressValue, but it sets the bar's Maximum.
        /// </summary>
        private void UpdateProgressMaximum(SetPropertyDelegate updatePbDelegate, int iMaximum)
        {
            try
            {
                updatePbDelegate = new SetPropertyDelegate(barProgress.SetValue);
                base.Dispatcher.Invoke(updatePbDelegate, DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.MaximumProperty, (double)(iMaximum) });
            }
            catch (Exception E)
            {
                clsFuncs.WriteErrorLog(ModuleName, "barProgress", "", E.ToString());
            }
        }

        /// <summary>
        /// Decodes the buffer in place: each pair of input bytes becomes one output byte. The high
        /// four bits are the first byte minus 0x78 and the low four bits are the second byte minus
        /// 0x7A, each floored at 0; pairs of two 0xFF bytes are skipped. 0x79, 0x7D gives 1 and 3,
        /// which is 0x13. It returns the number of nonzero output bytes, or -1 for an odd length.
        /// </summary>
        private int DecodeHexBytes(byte[] bData)
        {
            byte bHigh, bLow, bFirst, bSecond;
            int iWrite, iRead, iLength;
            int iCount = 0;

            iLength = bData.Length;
            try
            {
                // Only whole pairs can be decoded.
                if (iLength % 2 > 0)
                {
                    return -1;
                }
                iWrite = 0;
                iCount = 0;
                iRead = 0;
                while (iRead < iLength)
                {
                    bFirst = bData[iRead];
                    bSecond = bData[iRead + 1];
                    if (bFirst == 0xff && bSecond == 0xff)
                    {
                        Console.WriteLine("now");
                    }
                    else
                    {
                        bHigh = Convert.ToByte((bFirst - 0x78) > 0 ? (bFirst - 0x78) : 0);
                        bLow = Convert.ToByte((bSecond - 0x7A) > 0 ? (bSecond - 0x7A) : 0);
                        // The write position never passes the read position, so decoding in place
                        // does not overwrite unread input.
                        bData[iWrite] = Convert.ToByte((bHigh << 4) + bLow);
                        if (bData[iWrite] != 0) iCount++;
                        iWrite++;
                    }
                    iRead += 2;
                }
                // Puts 0x0D right after the counted bytes. With a 256-byte buffer the count is at
                // most 128, so the index stays inside the buffer.
                bData[iCount] = 0x0D;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return iCount;
        }

        /// <summary>
        /// Finds the earliest and latest issue time with DataTable.Compute and returns them through
        /// the ref parameters. The return value is a table of the distinct device serials; any
        /// failure returns null.
        /// </summary>
        private DataTable GetDistinctDevices(DataTable dTable, ref DateTime dTimeStart, ref DateTime dTimeEnd)
        {
            string group = String.Empty;

            //  Check Max and Min Value of Issue Time
            //and Get Distinct Device Serial No
            try
            {
                dTimeStart = Convert.ToDateTime(dTable.Compute("MIN(" + Constant.TableAttLogs.issuetime.ToString() + ")", null));
                dTimeEnd = Convert.ToDateTime(dTable.Compute("MAX(" + Constant.TableAttLogs.issuetime.ToString() + ")", null));

                DataView view = new DataView(dTable);

                // true makes ToTable keep only distinct serial values.
                return view.ToTable(true, Constant.TableAttLogs.deviceserialno.ToString());
            }
            catch { return null; }
        }

        /// <summary>
        /// Reads the file in 256-byte chunks and decodes each one in place with DecodeHexBytes. The
        /// decoded bytes are appended as UTF-8 text with leading and trailing NUL characters
        /// trimmed. Chunks that decode to less than 1, meaning no nonzero bytes or -1, add nothing.
        /// With isFirstLineOnly it stops after the first chunk that adds text. Any error returns
        /// the text read so far, which is empty when the file cannot be opened.
        /// </summary>
        private string ReadAttLogFile(string sFilePath, bool isFirstLineOnly)
        {
            string sData = string.Empty;
            int iDataSize = 256;
            int iDataRead = 0;
            Byte[] bData = new Byte[iDataSize];

            try
            {
                using (FileStream fs = new FileStream(sFilePath, FileMode.Open))
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    while (fs.Read(bData, 0, iDataSize) > 0)
                    {
                        iDataRead = DecodeHexBytes(bData);//hex to data(1/2)
                        if (iDataRead < 30 && iDataRead < 1)
                        {
                        }
                        else
                        {
                            sData += System.Text.Encoding.UTF8.GetString(bData, 0, iDataRead).TrimEnd('\0').TrimStart('\0');
                            // A fresh buffer keeps bytes from this chunk out of a shorter final
                            // read.
                            bData = new Byte[iDataSize];

                            if (isFirstLineOnly)
                            {
                                break;//check by line
                            }
                        }
                    }
                }
            }
            catch { }

            return sData;
        }

        /// <summary>
        /// Same as ReadAttLogFile, but with 512-byte chunks.
        /// </summary>
        private string ReadTimingFile(string sFilePath, bool isFirstLineOnly)
        {
            string sData = string.Empty;
            int iDataRead = 0;
            int iDataSize = 512;
            Byte[] bData = new Byte[iDataSize];

            try
            {
                using (FileStream fs = new FileStream(sFilePath, FileMode.Open))
                {
                    fs.Seek(0, SeekOrigin.Begin);

                    while (fs.Read(bData, 0, iDataSize) > 0)
                    {
                        iDataRead = DecodeHexBytes(bData);//hex to data(1/2)
                        if (iDataRead < 30 && iDataRead < 1)
                        {
                        }
                        else
                        {
                            sData += System.Text.Encoding.UTF8.GetString(bData, 0, iDataRead).TrimEnd('\0').TrimStart('\0');
                            bData = new Byte[iDataSize];

                            if (isFirstLineOnly)
                            {
                                break;//check by line
                            }
                        }
                    }
                }
            }
            catch { }

            return sData;
        }

        #endregion

        /// <summary>
        /// Switches the source mode: 0 is the drive in this PC, 1 is timing files and 2 is an
        /// outside folder. It sets which inputs can be used, the groupBox1 header text that
        /// USBTreeView_Selected checks, the photo checkbox and the device selector, then lists the
        /// source again.
        /// </summary>
        private void MoveToSection(int value)
        {
            if (value == 0)
            {
                // Drive mode: the drive list, refresh button and photo option are active; the
                // folder and timing buttons are not.
                cboDriveName.IsTabStop = cboDriveName.IsHitTestVisible = btn.IsTabStop = btn.IsEnabled = chkAttnPhoto.IsTabStop = chkAttnPhoto.IsEnabled = true;
                btnUSBPath.IsEnabled = btnUSBPath.IsTabStop = false;
                btnTiming.IsEnabled = btnTiming.IsTabStop = false;
                groupBox1.Header = clsFuncs.PopulateMultilangual("7254");
                chkAttnPhoto.Visibility = Visibility.Visible;
                tblSelectedDevice.Visibility = Visibility.Hidden;
                cboDevice.Visibility = Visibility.Hidden;

                DisplayTabAccordingly(0);
            }
            else if (value == 1)
            {
                cboDriveName.IsTabStop = cboDriveName.IsHitTestVisible = btn.IsTabStop = btn.IsEnabled = false;
                btnUSBPath.IsEnabled = btnUSBPath.IsTabStop = false;
                btnTiming.IsEnabled = btnTiming.IsTabStop = true;
                groupBox1.Header = clsFuncs.PopulateMultilangual("7252");
                chkAttnPhoto.Visibility = Visibility.Hidden;
                tblSelectedDevice.Visibility = Visibility.Visible;
                cboDevice.Visibility = Visibility.Visible;

                // Timing mode starts with every device checked and the All Device text, which
                // DownloadLogs treats as no device filter.
                cboDevice.SetHeaderChecked(true);
                cboDevice.cbo.Text = clsFuncs.PopulateMultilangual("7256"); // All Device

                DisplayTabAccordingly(1);
            }
            else if (value == 2)
            {
                // Outside folder mode: only the folder button and the photo option stay active.
                cboDriveName.IsTabStop = cboDriveName.IsHitTestVisible = btn.IsTabStop = btn.IsEnabled = btnTiming.IsTabStop = btnTiming.IsEnabled = false;

                chkAttnPhoto.Visibility = Visibility.Visible;
                tblSelectedDevice.Visibility = Visibility.Hidden;
                cboDevice.Visibility = Visibility.Hidden;

                btnUSBPath.IsTabStop = btnUSBPath.IsEnabled = true;
                groupBox1.Header = clsFuncs.PopulateMultilangual("7255");

                // Photo download is switched on by default in this mode.
                chkAttnPhoto.IsChecked = true;
                chkAttnPhoto.IsTabStop = chkAttnPhoto.IsEnabled = true;

                // Lists the folder only once a path is set; otherwise the tree is cleared.
                if (txtUSBPath.Text.Trim() != string.Empty)
                    DisplayTabAccordingly(2);
                else
                    USBTreeView.Items.Clear();
            }
        }
    }
}
