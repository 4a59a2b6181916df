/*
 * Exports one report per user into a folder the user picks, reporting progress as it goes. The
 * caller creates the window, passes the report type, data, column flags and user list through one
 * of the LoadUI overloads, and then shows it. btnOK_Click reads those fields, splits the
 * comma-separated user list, and calls one Function export per user in a synchronous loop on the
 * UI thread. Between exports it pumps the dispatcher so the progress bar repaints. The loop stops
 * at the first failed export, and the user is then either offered the output folder or shown a
 * not-exported message.
 */
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.model;
using AppLib.Data.model;
using AppLib.Data.reports;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static Ingress.MainWindow;
using SystemSettings = AppLib.IngressLib.SystemSettings;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wExportSelectedUser.xaml
    /// </summary>
    public partial class wExportSelectedUser : DXWindow
    {
        /// <summary>
        /// Starts false and is not assigned anywhere in this class, so btnOK_Click always takes its
        /// !bAllUsers branch.
        /// </summary>
        bool bAllUsers = false;
        /// <summary>
        /// Together with bSixCol this is folded into the sCol code in btnOK_Click, and for
        /// rETC_Advance it also chooses between the two detailed ETC exports.
        /// </summary>
        bool bNoExtraCol = false;
        bool bSixCol = false;
        rETC_Advance rReportETC;
        rETC_Advance_4Columns rReportETC_4;
        rETC rReportETC_B;
        rETC_4Columns rReportETC_B_4C;

        rWeeklyAttendanceSheet_Advance rReportWeekly;
        rWeeklyAttendanceSheet rReportWeekly_B;

        rDetailedETC_Advance rReportDetailed;
        rDetailedETC rReportDetailed_B;

        rJobCostAnalysis rReportJobCost;

        private rOnLeaveListing rReportOnLeave;

        rOvertimeApproval rReportOvertimeApproval;

        /// <summary>
        /// Selects the case in btnOK_Click's switch; a value no case matches exports nothing and
        /// ends with the not-exported message.
        /// </summary>
        string sReportType = string.Empty;
        /// <summary>
        /// Read only by the rETC_Advance, rOnLeaveListing and rOvertimeApproval exports, and only
        /// set by the DataTable overload of LoadUI.
        /// </summary>
        DataTable dtData = new DataTable();
        RptETC_objLeaveType objLeaveType = new RptETC_objLeaveType();
        List<RptETC_objETC> objDetail = new List<RptETC_objETC>();
        List<RptWeekly_objWeekly> objDetailWeekly = new List<RptWeekly_objWeekly>();
        List<RptJobCostAnalysis_objJob> objDetailJobCost = new List<RptJobCostAnalysis_objJob>();
        Report obj = new Report();
        /// <summary>
        /// Comma-separated user entries; when built from the user table each entry has the form
        /// |SurName|. It is a field, so a list filled in during one OK click is reused on the next.
        /// </summary>
        string UserList = string.Empty;
        bool _isVisibleBreakResume = false;

        /// <summary>
        /// LoadTexts must run after InitializeComponent, because the buttons and labels it captions
        /// exist only once the XAML has been loaded.
        /// </summary>
        public wExportSelectedUser()
        {
            InitializeComponent();
            WindowHelper.InitializeWindow(this);
            LoadTexts();
        }

        /// <summary>
        /// Used for the DataTable-based reports; it leaves the typed list fields at their defaults.
        /// </summary>
        public void LoadUI(DataTable dtData, string sReportType, bool bNoExtraCol, bool bSixCol, Report obj, string UserList, bool isVisibleBreakResume)
        {
            this.sReportType = sReportType;
            this.bNoExtraCol = bNoExtraCol;
            this.bSixCol = bSixCol;
            this.dtData = dtData;
            this.obj = obj;
            this.UserList = UserList;
            this._isVisibleBreakResume = isVisibleBreakResume;
        }

        /// <summary>
        /// Each `as` cast gives null if the caller passes a list of the wrong type, and a report
        /// type not listed here leaves the list fields unchanged. This overload does not set
        /// dtData.
        /// </summary>
        public void LoadUI(object objDetail, object objLeaveType, Report obj, string sReportType, string UserList, bool bNoExtraCol, bool bSixCol, bool isVisibleBreakResume)
        {
            switch (sReportType)
            {
                case @"rETC":
                    this.objDetail = objDetail as List<RptETC_objETC>;
                    this.objLeaveType = objLeaveType as RptETC_objLeaveType;
                    break;
                case @"rWeeklyAttendance":
                    objDetailWeekly = objDetail as List<RptWeekly_objWeekly>;
                    this.objLeaveType = objLeaveType as RptETC_objLeaveType;
                    break;
                case @"rJobCostAnalysis":
                    objDetailJobCost = objDetail as List<RptJobCostAnalysis_objJob>;
                    this.objLeaveType = objLeaveType as RptETC_objLeaveType;
                    break;
            }

            this.sReportType = sReportType;
            this.bNoExtraCol = bNoExtraCol;
            this.bSixCol = bSixCol;
            this.obj = obj;
            this.UserList = UserList;
            this._isVisibleBreakResume = isVisibleBreakResume;
        }

        /// <summary>
        /// Fills the title and captions from localized resource keys, so the visible text depends
        /// on the current language table.
        /// </summary>
        private void LoadTexts()
        {
            Title = clsFuncs.PopulateMultilangual("form_mes_reports_ins_indiv_2");
            btnOK.Content = clsFuncs.PopulateMultilangual("bwizard_wizard_finish");
            btnCancel.Content = clsFuncs.PopulateMultilangual("editlayoutpopup_cancel");
            lblPath.Content = clsFuncs.PopulateMultilangual("pdfoptions_path");
            lblNotes.Content = clsFuncs.PopulateMultilangual("form_mes_reports_ins_indiv_3"); ;
        }

        /// <summary>
        /// The value is on the 0–1000 scale set in btnOK_Click; without the DoEvents call the bar
        /// would not repaint until the whole export loop had finished.
        /// </summary>
        private void ReportProgress(double a)
        {
            prgMigrate.Value = a;
            DoEvents();
        }

        private void DoEvents()
        {
            // Invoking an empty delegate at Background priority blocks until the dispatcher has
            // handled the higher-priority work queued ahead of it, such as rendering and input.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            var src = new Ingress.Resources.FolderSelectDialog();

            // Only a confirmed selection replaces the path text; cancelling keeps whatever was
            // typed before.
            if (src.ShowDialog(IntPtr.Zero))
            {
                txtPath.Text = src.FileName;
            }
        }
        
        /// <summary>
        /// Runs every export synchronously on the UI thread. bStatus ends up as the result of the
        /// last export attempted, and it stays false if no export ran at all.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            bool bStatus = false;
            string sPath = txtPath.Text.Trim();
            // This checks the trimmed text, so a path made only of spaces is treated as empty.
            if (sPath.Equals(""))
            {
                ShowMessageBox(clsFuncs.PopulateMultilangual("rjob_header_workplace_invalid"), MessageBoxImage.Information);
            }
            else
            {
                // This runs outside the try, so if the path cannot be created, the exception
                // escapes the handler instead of being caught below.
                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }

                try
                {
                    // The suffix is added after the base directory is checked, so only the base
                    // folder is created here. The suffixed path is what each export receives and
                    // what Explorer opens afterwards.
                    sPath += @"\Individual";

                    Cursor = Cursors.Wait;
                    GC.Collect();
                    prgMigrate.Visibility = Visibility.Visible;
                    prgMigrate.Minimum = 0;

                    // Set Maximum value of progressbar
                    prgMigrate.Maximum = 1000;
                    // Shows the raw value with a percent sign, so the displayed number runs up to
                    // 1000 rather than 100.
                    prgMigrate.DisplayFormatString = "{0:N0}%";

                    // An empty UserList means no users were selected, so the list is filled from
                    // every row of the user table. Each SurName is wrapped in pipes and followed
                    // by a comma, and then RemoveLastChar trims the trailing comma.
                    if (UserList == "")
                    {
                        using (DataTable dtU = clsSQL.User_GetUser())
                        {
                            if (dtU != null && dtU.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dtU.Rows)
                                {
                                    UserList += "|" + dr["SurName"].ToString() + "|,";
                                }
                                UserList = clsCommon.RemoveLastChar(UserList, 1);
                            }
                        }
                    }

                    if (!bAllUsers)
                    {
                        string sCol = string.Empty;
                        // The four branches cover every combination, so sCol is always set. For
                        // example, bNoExtraCol true with bSixCol false gives "2", and both false
                        // gives "4". Only the rETC and rWeeklyAttendance exports use it.
                        if (bNoExtraCol && bSixCol)
                        {
                            sCol = "1";
                        }
                        else if (bNoExtraCol && !bSixCol)
                        {
                            sCol = "2";
                        }
                        else if (!bNoExtraCol && bSixCol)
                        {
                            sCol = "3";
                        }
                        else if (!bNoExtraCol && !bSixCol)
                        {
                            sCol = "4";
                        }

                        switch (sReportType)
                        {
                            case "rETC":
                                // An empty list, for example when the user table returned no rows,
                                // skips the loop, leaving bStatus false.
                                if (UserList.Length > 0)
                                {
                                    // Removing "||" only affects empty pipe pairs. The list is
                                    // split on commas, so a list built from the user table gives
                                    // one entry per surname.
                                    string[] users = UserList.Replace("||", "").Split(',');
                                    // Split always returns at least one element, so this never
                                    // divides by zero. Integer division leaves a remainder: with 3
                                    // users c is 333, the bar steps to 333, 666 and 999, and then
                                    // the final call sets 1000. With more than 1000 users c is 0
                                    // and the bar jumps straight to 1000.
                                    int c = (1000 / users.Length);
                                    int a = 0;

                                    foreach (string s in users)
                                    {
                                        a += c;
                                        ReportProgress(a);
                                        // One file set per user; the first false result ends the
                                        // loop, so later users are skipped and the failure message
                                        // is shown.
                                        bStatus = Function.ExportIndividualUsers_rETC(objDetail, objLeaveType, obj, sPath, s, sCol, _isVisibleBreakResume);
                                        if (!bStatus)
                                            break;
                                    }
                                    // Forces the bar to full even when the loop broke early, to
                                    // cover the integer-division remainder.
                                    ReportProgress(1000);
                                }
                                break;
                            case "rWeeklyAttendance":
                                if (UserList.Length > 0)
                                {
                                    string[] users = UserList.Replace("||", "").Split(',');
                                    int c = (1000 / users.Length);
                                    int a = 0;

                                    foreach (string s in users)
                                    {
                                        a += c;
                                        ReportProgress(a);
                                        bStatus = Function.ExportIndividualUsers_rWeeklyAttendanceSheet(objDetailWeekly, objLeaveType, obj, sPath, s, sCol, _isVisibleBreakResume);
                                        if (!bStatus)
                                            break;
                                    }
                                    ReportProgress(1000);
                                }
                                break;
                            case "rETC_Advance":
                                // bNoExtraCol true uses the Advance detailed export and false uses
                                // the plain detailed export; both take the DataTable rather than
                                // typed lists.
                                if (bNoExtraCol)
                                {
                                    if (UserList.Length > 0)
                                    {
                                        // Unlike the rETC, weekly and job-cost cases, the list is
                                        // split as it stands, without removing "||" first.
                                        string[] users = UserList.Split(',');
                                        int c = (1000 / users.Length);
                                        int a = 0;

                                        foreach (string s in users)
                                        {
                                            a += c;
                                            ReportProgress(a);
                                            bStatus = Function.ExportIndividualUsers_rDetailedETC_Advance(dtData, sPath, s, obj);
                                            if (!bStatus)
                                                break;
                                        }
                                        ReportProgress(1000);
                                    }
                                }
                                else
                                {
                                    if (UserList.Length > 0)
                                    {
                                        string[] users = UserList.Split(',');
                                        int c = (1000 / users.Length);
                                        int a = 0;

                                        foreach (string s in users)
                                        {
                                            a += c;
                                            ReportProgress(a);
                                            bStatus = Function.ExportIndividualUsers_rDetailedETC(dtData, sPath, s, obj);
                                            if (!bStatus)
                                                break;
                                        }
                                        ReportProgress(1000);
                                    }
                                }
                                break;
                            case "rJobCostAnalysis":
                                if (UserList.Length > 0)
                                {
                                    string[] users = UserList.Replace("||", "").Split(',');
                                    int c = (1000 / users.Length);
                                    int a = 0;

                                    foreach (string s in users)
                                    {
                                        a += c;
                                        ReportProgress(a);
                                        bStatus = Function.ExportIndividualUsers_rJobCostAnalysis(objDetailJobCost, obj, sPath, s);
                                        if (!bStatus)
                                            break;
                                    }
                                    ReportProgress(1000);
                                }
                                break;
                            case "rOnLeaveListing":
                                if (UserList.Length > 0)
                                {
                                    string[] users = UserList.Split(',');
                                    int c = (1000 / users.Length);
                                    int a = 0;

                                    foreach (string s in users)
                                    {
                                        a += c;
                                        ReportProgress(a);
                                        bStatus = Function.ExportIndividualUsers_rOnLeaveListing(dtData, sPath, s, obj);
                                        if (!bStatus)
                                            break;
                                    }
                                    ReportProgress(1000);
                                }
                                break;
                            case "rOvertimeApproval":
                                if (UserList.Length > 0)
                                {
                                    string[] users = UserList.Split(',');
                                    int c = (1000 / users.Length);
                                    int a = 0;

                                    foreach (string s in users)
                                    {
                                        a += c;
                                        ReportProgress(a);
                                        bStatus = Function.ExportIndividualUsers_rOvertimeApproval(dtData, sPath, s, obj);
                                        if (!bStatus)
                                            break;
                                    }
                                    ReportProgress(1000);
                                }
                                break;
                        }

                        // Restores the cursor before the dialog is shown; the later assignment
                        // after the try covers the exception path.
                        Cursor = Cursors.Arrow;
                        if (bStatus)
                        {
                            // Explorer is given the path in quotes so that folders containing
                            // spaces open correctly.
                            if (ShowMessageBox(clsFuncs.PopulateMultilangual("rmessages_open_path"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                // opens the folder containing reports
                                System.Diagnostics.Process.Start(@"explorer", "\"" + sPath + "\"");
                            }
                        }
                        else
                        {
                            // Also reached when no export ran, for an empty user list or an
                            // unmatched report type.
                            ShowMessageBox(clsFuncs.PopulateMultilangual("rmessages_not_exported"), MessageBoxImage.Information);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception from the user lookup, the exports or the progress updates
                    // lands here, with the same message as a returned failure. The progress bar
                    // stays visible at its last value.
                    ShowMessageBox(clsFuncs.PopulateMultilangual("rmessages_not_exported"), MessageBoxImage.Information);
                }

                // Runs after both the normal and the exception path, so the wait cursor does not
                // remain.
                Cursor = Cursors.Arrow;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without exporting; the fields set by LoadUI are simply discarded with the
            // window.
            Close();
        }
    }
}
