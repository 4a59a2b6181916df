/*
 * Fills a database settings panel from stored system settings and the current user's privileges.
 * The constructor builds the exclusion list and hooks the backup date editor. LoadUI reads the
 * privilege flag that picks the backup path source, then LoadDefault runs the cleaning load,
 * refreshes translated text only when the language changed, and shows MySQL-only tabs and buttons.
 * LoadDefault then fills connection fields, the version, backup path, schedule and times, and
 * offers the installer when the two version dates differ. Each step sits in an empty catch, so one
 * failure silently skips every later step in that method.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows.Media.Animation;
using Ingress;
using System.IO;
using System.Data.Common;
using AppLib;
using AppLib.lib;
using System.Windows.Threading;
using AppLib.IngressLib;
using AppLib.core;
using AppLib.Data;
using DevExpress.XtraPrinting;

namespace Ingress.systemsetting
{
    public partial class pnlDatabase : UserControl
    {
        /// <summary>
        /// Starts empty, so the first LoadDefault runs the language refresh unless the current
        /// language code is also empty; afterwards the refresh runs only when the code changes.
        /// </summary>
        private string szLangcode = "";
        private string szDefaultDatabase;
        /// <summary>
        /// The constructor clears this list and then adds the single ADMIN entry, so it holds
        /// exactly one item after construction.
        /// </summary>
        List<string> ExludeCommand = new List<string>();

        /// <summary>
        /// Set by LoadUI from a privilege flag. When true, the backup path comes from company
        /// settings; when false, a fixed ProgramData path is used.
        /// </summary>
        bool IsDefault = true;
        bool bDefaultBackupPath = false;
        string strConnection = String.Empty;
        string strDbVersion = String.Empty;
        string strDbFilesPath = String.Empty;
        string strExePath = String.Empty;
        string strDiagnostic = String.Empty;
        string device = String.Empty;
        string strAttendanceSheet = String.Empty, strAuditData = String.Empty, strAuditTrail = String.Empty, strRosterCalendar = String.Empty, strErrorLog = String.Empty, strVMSLog = String.Empty, strExecTime = String.Empty, strBackupQuery = String.Empty;
        string strMDBCR = String.Empty;
        string strExcel = String.Empty;

        /// <summary>
        /// Copied from tabUC only after LoadDefault reaches its last step, so a failure earlier in
        /// that method leaves the previous value.
        /// </summary>
        int tabSelectedIndex = 0;

        #region Constructor
        
        public pnlDatabase()
        {
            // The empty catch hides failures in InitializeComponent or the event wiring, which can
            // leave the control only partly built with no message.
            try
            {
                
                InitializeComponent();
                ExludeCommand.Clear();
                ExludeCommand.Add("ADMIN");
                LoadDropdownItems();

                // The handler is attached to the editor's inner textEdit1, so date edits typed
                // there reach fDateBackupTimer_EditValueChanged.
                fDateBackupTimer.IgnoreBlank = true;
                fDateBackupTimer.textEdit1.EditValueChanged += new EditValueChangedEventHandler(fDateBackupTimer_EditValueChanged);
            }            
            catch{
            }
        }
        #endregion
              
        #region Initialization

        public void LoadUI()
        {
            // Call LoadUI rather than LoadDefault directly when the privilege must be re-read;
            // otherwise bDefaultBackupPath keeps its last value, which starts as false.
            bDefaultBackupPath = UserPrivilege.SystemSettings.SystemParamenterSettings;

            LoadDefault();
        }

        protected void LoadDefault()
        {
            LoadDBCleaning();

            System.DateTime expectedDate = new System.DateTime();
            System.DateTime currentDate = new System.DateTime();

            string backupdate = string.Empty;

            // The default tab is chosen only inside this block: tab 0 for MySQL and tab 2
            // otherwise. Later loads in the same language keep the user's tab, except that the
            // non-MySQL branch below forces tab 2 on every load.
            if (szLangcode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();

                szLangcode = SystemSettings.LanguageCode;


                if (SystemSettings.Database == DatabaseType.MySQL)
                    tabUC.SelectedIndex = 0;
                else
                    tabUC.SelectedIndex = 2;
            }

            GenerateTreeView();
            try
            {
                #region - UI Enhancement -
                if (SystemSettings.Database == DatabaseType.MySQL)
                {
                    tabInformation.Visibility = Visibility.Visible;
                    tabInitialization.Visibility = Visibility.Visible;
                    chkAbortOnError.Visibility = Visibility.Visible;
                    btnBackupOpt.Visibility = Visibility.Visible;
                    btnBackupDump.Visibility = Visibility.Visible;
                    btnMdbCR.Visibility = Visibility.Collapsed;
                    btnDiagnostic.Visibility = Visibility.Collapsed;

                    // Moving btnBackupOpt from 980 to 825 shifts it left when btnBackupDump is
                    // collapsed.
                    if (UserPrivilege.SystemSettings.DatabaseConfiguration)
                    {
                        btnBackupDump.Visibility = Visibility.Visible;
                        btnBackupOpt.Margin = new Thickness(980, 0, 0, 0);
                    }
                    else
                    {
                        btnBackupDump.Visibility = Visibility.Collapsed;
                        btnBackupOpt.Margin = new Thickness(825, 0, 0, 0);
                    }
                }
                else
                {
                    gbDataCleaning.Margin = new Thickness(5, 5, 5, 5);
                    tabUC.SelectedIndex = 2;
                    tabInformation.Visibility = Visibility.Collapsed;
                    tabInitialization.Visibility = Visibility.Collapsed;
                    chkAbortOnError.Visibility = Visibility.Collapsed;
                    btnBackupOpt.Visibility = Visibility.Collapsed;
                    btnBackupDump.Visibility = Visibility.Collapsed;
                    lblVMS.Visibility = Visibility.Hidden;
                    cboVMS.Visibility = Visibility.Hidden;
                    lable7.Visibility = Visibility.Hidden;
                }
                #endregion
                // This runs after the visibility block. It returns early for non-MySQL, so the
                // connection boxes are left unchanged there.
                LoadConnectionString();
                txtDbVersion.Text = clsFuncs.GetSystemSettingsValue("DbFiles_DatabaseVersion");
                SetControlEditable(false);
                SetControlEditable2(false);
                DisableControl();

                //check if last backup date.
                backupdate = Function.GetDatabaseBackupHistory();
                // An empty history string hides the information icon. Otherwise the tooltip joins
                // a translated label with the last backup date in calendar-specific format.
                if (backupdate != "")
                {
                    imgInformation.Visibility = Visibility.Visible;
                    imgInformation.ToolTip = clsFuncs.PopulateMultilangual(clsFuncs.PopulateMultilangual("#10974") + " " +
                                                    "  :  " + backupdate.ToDateTimeFormatByCalendarType());
                }
                else
                {
                    imgInformation.Visibility = Visibility.Collapsed;
                }

                // With the privilege, an empty company setting falls back to C:\IngressDatabase.
                // Without it, the path is always the ProgramData folder.
                if (bDefaultBackupPath)
                {
                    txtBackupPath.Text = Function.GetSystemSetting_CompanyByField("SystemSettings_DefaultDBPath");
                    if (txtBackupPath.Text == "")
                    {
                        txtBackupPath.Text = @"C:\IngressDatabase";
                    }
                        
                }
                else
                {
                    txtBackupPath.Text = @"C:\ProgramData\ingress\Backup";
                }
                // CreateDirectory does nothing when the folder already exists. If it throws, for
                // example on a bad path or no access, the catch skips the schedule, time and
                // version steps below.
                Directory.CreateDirectory(txtBackupPath.Text);



                // A blank activation date calls DisplayDate_Empty instead of DisplayDate, so the
                // editor is shown blank rather than parsed.
                txtBackupDays.Text = Function.GetSystemSetting_CompanyByField("SystemSettings_TriggerInDays");
                backupdate = Function.GetSystemSetting_CompanyByField("SystemSettings_ActivationTriggerDate");
                if (backupdate != "")
                    fDateBackupTimer.DisplayDate(backupdate);
                else
                    fDateBackupTimer.DisplayDate_Empty();

                // The stored time is split on ':' into hour and minute. For the 12-hour format,
                // "14:30" becomes 02:30 PM; otherwise the raw text is shown. A value without a
                // colon throws on time[1] and ends the method in the catch.
                string strTimer = clsFuncs.GetSystemSettingsValue("SystemSettings_TriggerInTimer").ToString();
                if (strTimer != string.Empty)
                {
                    if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    {
                        string[] time = strTimer.Split(':');
                        TimeSpan ts = new TimeSpan(time[0].ToInt(), time[1].ToInt(), 0);
                        DateTime dt = DateTime.Today.Add(ts);
                        txtBackupTimer.Text = dt.ToString("hh:mm tt");
                    }
                    else
                    {
                        txtBackupTimer.Text = strTimer;
                    }
                }
                else
                {
                    txtBackupTimer.Text = string.Empty;
                }
                    

                // The second time is handled exactly like the first and has the same colon
                // requirement.
                string strTimer1 = clsFuncs.GetSystemSettingsValue("SystemSettings_TriggerInTimer1").ToString();

                if (strTimer1 != string.Empty)
                {
                    if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    {
                        string[] time = strTimer1.Split(':');
                        TimeSpan ts = new TimeSpan(time[0].ToInt(), time[1].ToInt(), 0);
                        DateTime dt = DateTime.Today.Add(ts);
                        txtBackupTimer1.Text = dt.ToString("hh:mm tt");
                    }
                    else
                    {
                        txtBackupTimer1.Text = strTimer1;
                    }
                }
                else
                {
                    txtBackupTimer1.Text = string.Empty;
                }

                // Both version strings are read as yyyyMMdd from their first eight characters; one
                // shorter than eight throws into the catch. When MainWindow.strDatabaseVersion is
                // the later date, the user is asked whether to open the database installer. Equal
                // dates or an earlier date give no prompt.
                expectedDate = new DateTime(txtDbVersion.Text.Substring(0, 4).ToInt(), txtDbVersion.Text.Substring(4, 2).ToInt(), txtDbVersion.Text.Substring(6, 2).ToInt());
                currentDate = new DateTime(MainWindow.strDatabaseVersion.Substring(0, 4).ToInt(), MainWindow.strDatabaseVersion.Substring(4, 2).ToInt(), MainWindow.strDatabaseVersion.Substring(6, 2).ToInt());
                if (currentDate > expectedDate)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("#10987") + Environment.NewLine + clsFuncs.PopulateMultilangual("#10988"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        Function.OpenDbInstaller();
                    }

                }

                tabSelectedIndex = tabUC.SelectedIndex;
            }
            catch { }
        }

        protected void LoadConnectionString()
        {
            try
            {
                // Only MySQL connection strings are split here; other database types leave the
                // server, user, password and port boxes untouched.
                if (SystemSettings.Database != DatabaseType.MySQL)
                    return;

                // Index 0 is the server, 2 the user, 3 the password (copied into both password
                // boxes) and 4 the port. Index 1 is not used here, and a shorter array throws into
                // the catch.
                string[] strDBDetails = AppLib.core.DatabaseManagement.MYSQL_SplitConnectionStringDetails(SystemSettings.ConnectionString);

                txtServer.Text = strDBDetails[0];
                txtUserName.Text = strDBDetails[2];
                txtPassword1.Text = strDBDetails[3];
                txtPassword2.Text = strDBDetails[3];
                txtPort.Text = strDBDetails[4];
            }
            catch { }
        }

        /// <summary>
        /// Each control's enabled state is set equal to the DatabaseConfiguration privilege, so
        /// without it no edit, backup, restore, initialization or schedule control can be used.
        /// LoadDefault calls this after the SetControlEditable calls.
        /// </summary>
        protected void DisableControl()
        {

            btnEdit.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            btnBackup.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            btnBackupBrowse.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            btnBackupOpt.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            chkAbortOnError.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;

            btnRestore.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            btnRestoreBrowse.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;

            btnInitilize.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            treeView.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;

            txtBackupDays.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            fDateBackupTimer.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            txtBackupTimer.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            txtBackupTimer1.IsEnabled = UserPrivilege.SystemSettings.DatabaseConfiguration;
            
        }
        #endregion
        
    }
}
