/*
 * Exports a set of database tables into a single zip archive in a folder the user picks. The
 * folder button fills the path box. The export button then runs a fixed sequence of queries on
 * AppLib.Data.Ingress_Migration. Each non-empty table is written to a CSV beside the archive,
 * added to the archive, and the CSV is then deleted. Between tables, UpdateProgress moves the
 * progress bar and DoEvents lets the dispatcher repaint, because all of the work runs
 * synchronously on the UI thread inside the click handler.
 */
using Ingress.Resources;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wWelberixTAexport.xaml
    /// </summary>
    public partial class wWelberixTAexport : DevExpress.Xpf.Core.DXWindow
    {
        public wWelberixTAexport()
        {
            InitializeComponent();
            // Styling and theming come after InitializeComponent because they reach named controls
            // such as prgMigrate and tabControl1, which exist only once the XAML has loaded.
            global::Ingress.Template.TemplateBasicHelper.SetWindowStyle(this);
            global::Ingress.Template.TemplateBasicHelper.SetProgressBarStyle(prgMigrate);
            // Any bindings in this window resolve against the shared MainWindow.objMainWindow
            // instance rather than against this window.
            this.DataContext = MainWindow.objMainWindow;
            // Only the tab control gets its theme name here, taken from the system settings.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(tabControl1, AppLib.IngressLib.SystemSettings.ThemeName);
            // Texts are set last, once every control they fill has been created.
            InitLanguage();
        }

        #region Language
        /// <summary>
        /// Each caption is looked up by key through PopulateMultilangual; the window title and the
        /// tab header use the same key.
        /// </summary>
        void InitLanguage()
        {
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Migration");

            // FindResource throws if the key is not found in the resource lookup chain, and the as
            // cast yields null if the resource is not a Style.
            Style templateTabPrimary = FindResource("TemplateTab_Primary") as Style;
            // Builds the tab header from the translated text, the three numeric arguments and the
            // primary tab style found above.
            tabItem1.Header = global::Ingress.Template.TemplateBasicHelper.GetBasicTabTemplate(AppLib.lib.clsFuncs.PopulateMultilangual("Migration"), 150, 35, 14, templateTabPrimary);
            textBlockInfo1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("To_export_structure_welberix_ta_v9_(.xls)");
            textBlockinfo2.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Select_path_and_click_export_button.");
            btnMigrate_WelbeRix.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Export");
            btnFolder.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Folder");
        }

        #endregion

        /// <summary>
        /// Lets the user pick the export folder; on cancel the path box keeps whatever it held.
        /// </summary>
        private void btnFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderSelectDialog dlg = new FolderSelectDialog();
            // Only a true result copies the selection into txtPath, which the export handler reads
            // as its target folder.
            if (dlg.ShowDialog(System.IntPtr.Zero))
            {
                txtPath.Text = dlg.FileName;
            }
        }
        /// <summary>
        /// Every table block follows the same steps. It queries a DataTable and skips it when the
        /// table is null or empty, so no CSV and no archive entry are made. Otherwise it writes the
        /// table as a CSV into the target folder, adds that CSV to the archive, then deletes the
        /// CSV. The using blocks dispose each table as soon as it has been written.
        /// </summary>
        private void btnMigrate_WelbeRix_Click(object sender, RoutedEventArgs e)
        {
            // These hold the temporary CSV paths. Several names differ from the file they receive,
            // for example filePassword holds Workcode.csv and fileUserLogin holds blacklist.csv,
            // so go by the assigned file name.
            string path = string.Empty, fileCompany = string.Empty, fileDepartment = string.Empty, fileLeaveType = string.Empty, fileRemarkRate = string.Empty;
            string filePassword = string.Empty, fileUser = string.Empty, fileUserLogin = string.Empty, filefingerprint_eye = string.Empty;
            string fileholiday = string.Empty, filefaceprint = string.Empty, filefingerprint_finger = string.Empty, filedev_cmd = string.Empty;
            string fileSchedule = string.Empty, fileSchedule_Week = string.Empty, fileSchedule_Dutyroster = string.Empty, fileSchedule_Dutyroster_Calendar = string.Empty;
            string filePlanner = string.Empty;

            // Passed unchanged as the last argument to every AddFilesToZip call.
            string zipPesan = "Message_archive_filename_Successfully";

            // An empty path box stops the export with a message before any query runs or any file
            // is touched.
            if (txtPath.Text != "")
            {
                // The trailing backslash lets file names be appended directly: a box holding
                // C:\Export yields C:\Export\ and then C:\Export\Company.csv.
                path = txtPath.Text.Trim() + @"\";
            }
            else
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Select_migration_path!"), MessageBoxImage.Information);
                return;
            }

            // The archive prefix depends on the configured software type: WelbeRix gives
            // WelbeRixTa9, and every other type gives Ingress.
            string dialogFileName = AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.WelbeRix ? "WelbeRixTa9" : "Ingress";
            // Built once so that every table is added to the same archive. With folder C:\Export
            // and the WelbeRix type, the name is C:\Export\WelbeRixTa9 followed by the current
            // date as year-month-day and then _.zip. Two exports on the same day therefore target
            // the same archive name.
            string zipWelberixFileName = path + dialogFileName + DateTime.Now.ToString("yyyy-MM-dd") + @"_.zip";

            // One helper instance serves all of the AddFilesToZip calls below.
            KellermanSoftware.SharpZipWrapper.ZipHelper zipHelper = new KellermanSoftware.SharpZipWrapper.ZipHelper();
            try
            {
                // The wait cursor stays until the line after the catch restores the arrow, which
                // runs on both success and a caught error.
                this.Cursor = Cursors.Wait;
                prgMigrate.Visibility = Visibility.Visible;
                prgMigrate.Minimum = 0;
                // The bar runs from 0 to 1150: checkpoints step by 100 up to 1000, and the final
                // Planner step jumps 150 to reach the maximum.
                prgMigrate.Maximum = 1150;
                // The n format shows the value with group separators and two decimals in the
                // current culture, so 1150 appears as 1,150.00 under an English culture.
                prgMigrate.DisplayFormatString = "{0:n}";
                UpdateProgress(0);
                if (path != "")
                {
                    #region Table Export
                    using (DataTable dt = AppLib.Data.Ingress_Migration.GetCompanyData())
                    {
                        // A null or empty table is skipped without a message; the progress update
                        // after the block still runs.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            fileCompany = path + "Company.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt, fileCompany);
                            // The archive path, the CSV's folder and its bare file name are passed
                            // separately. Because the CSV was written under path, its folder is
                            // the same folder as the archive.
                            zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileCompany), System.IO.Path.GetFileName(fileCompany), false, zipPesan);
                            // Unlike the later blocks, this block deletes the company CSV without
                            // checking the AddFilesToZip result.
                            File.Delete(fileCompany);
                        }
                    }
                    UpdateProgress(100);

                    using (DataTable dt5 = AppLib.Data.Ingress_Migration.GetDepartment())
                    {
                        if (dt5 != null && dt5.Rows.Count > 0)
                        {
                            fileDepartment = path + "Department.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt5, fileDepartment);
                            // The CSV is deleted only when AddFilesToZip returns true; on false it
                            // stays in the target folder.
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileDepartment), System.IO.Path.GetFileName(fileDepartment), false, zipPesan))
                            {
                                File.Delete(fileDepartment);
                            }
                        }
                    }
                    UpdateProgress(200);

                    using (DataTable dt6 = AppLib.Data.Ingress_Migration.GetLeaveType())
                    {
                        if (dt6 != null && dt6.Rows.Count > 0)
                        {
                            fileLeaveType = path + "Leavetype.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt6, fileLeaveType);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileLeaveType), System.IO.Path.GetFileName(fileLeaveType), false, zipPesan))
                            {
                                File.Delete(fileLeaveType);
                            }
                        }
                    }
                    UpdateProgress(300);

                    // No progress update follows this block, so the remark-rate and work-code
                    // exports together move the bar from 300 to 400.
                    using (DataTable dt = AppLib.Data.Ingress_Migration.GetRemarkRate())
                    {
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            fileRemarkRate = path + "adj.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt, fileRemarkRate);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileRemarkRate), System.IO.Path.GetFileName(fileRemarkRate), false, zipPesan))
                            {
                                File.Delete(fileRemarkRate);
                            }
                        }
                    }

                    using (DataTable dt8 = AppLib.Data.Ingress_Migration.GetWorkCode())
                    {
                        if (dt8 != null && dt8.Rows.Count > 0)
                        {
                            filePassword = path + "Workcode.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt8, filePassword);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filePassword), System.IO.Path.GetFileName(filePassword), false, zipPesan))
                            {
                                File.Delete(filePassword);
                            }
                        }
                    }
                    UpdateProgress(400);

                    // The user and blacklist tables, then the face table and both fingerprint
                    // tables, are all written before the bar moves again, so this stretch covers
                    // 400 to 500.
                    using (DataTable dt10 = AppLib.Data.Ingress_Migration.Getuser())
                    {
                        if (dt10 != null && dt10.Rows.Count > 0)
                        {
                            fileUser = path + "user.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt10, fileUser);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileUser), System.IO.Path.GetFileName(fileUser), false, zipPesan))
                            {
                                File.Delete(fileUser);
                            }
                        }
                    }

                    using (DataTable dt11 = AppLib.Data.Ingress_Migration.GetUserLogin())
                    {
                        if (dt11 != null && dt11.Rows.Count > 0)
                        {
                            fileUserLogin = path + "blacklist.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt11, fileUserLogin);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileUserLogin), System.IO.Path.GetFileName(fileUserLogin), false, zipPesan))
                            {
                                File.Delete(fileUserLogin);
                            }
                        }
                    }

                    using (DataTable dt16 = AppLib.Data.Ingress_Migration.GetUserFace())
                    {
                        if (dt16 != null && dt16.Rows.Count > 0)
                        {
                            filefaceprint = path + "faceprint.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt16, filefaceprint);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filefaceprint), System.IO.Path.GetFileName(filefaceprint), false, zipPesan))
                            {
                                File.Delete(filefaceprint);
                            }
                        }
                    }

                    // Two separate fingerprint queries feed fpeyemark.csv and fpemark.csv
                    // respectively.
                    using (DataTable dt14 = AppLib.Data.Ingress_Migration.GetUserFingerPrint_9())
                    {
                        if (dt14 != null && dt14.Rows.Count > 0)
                        {
                            filefingerprint_eye = path + "fpeyemark.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt14, filefingerprint_eye);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filefingerprint_eye), System.IO.Path.GetFileName(filefingerprint_eye), false, zipPesan))
                            {
                                File.Delete(filefingerprint_eye);
                            }
                        }
                    }

                    using (DataTable dt15 = AppLib.Data.Ingress_Migration.GetUserFingerPrint_10())
                    {
                        if (dt15 != null && dt15.Rows.Count > 0)
                        {
                            filefingerprint_finger = path + "fpemark.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt15, filefingerprint_finger);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filefingerprint_finger), System.IO.Path.GetFileName(filefingerprint_finger), false, zipPesan))
                            {
                                File.Delete(filefingerprint_finger);
                            }
                        }
                    }
                    UpdateProgress(500);

                    using (DataTable dt12 = AppLib.Data.Ingress_Migration.GetHoliday())
                    {
                        if (dt12 != null && dt12.Rows.Count > 0)
                        {
                            fileholiday = path + "holiday.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt12, fileholiday);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileholiday), System.IO.Path.GetFileName(fileholiday), false, zipPesan))
                            {
                                File.Delete(fileholiday);
                            }
                        }
                    }
                    UpdateProgress(600);

                    // The next four blocks export schedule data under tmscl file names: clocking
                    // schedules, weekday schedules, duty roster and duty roster calendar, with a
                    // progress step after each of the last three.
                    using (DataTable dt18 = AppLib.Data.Ingress_Migration.GetClockingSchedules())
                    {
                        if (dt18 != null && dt18.Rows.Count > 0)
                        {
                            fileSchedule = path + "tmscleventd.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt18, fileSchedule);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileSchedule), System.IO.Path.GetFileName(fileSchedule), false, zipPesan))
                            {
                                File.Delete(fileSchedule);
                            }
                        }
                    }

                    using (DataTable dt19 = AppLib.Data.Ingress_Migration.GetSchedule_weekday())
                    {
                        if (dt19 != null && dt19.Rows.Count > 0)
                        {
                            fileSchedule_Week = path + "tmscleventmdy.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt19, fileSchedule_Week);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileSchedule_Week), System.IO.Path.GetFileName(fileSchedule_Week), false, zipPesan))
                            {
                                File.Delete(fileSchedule_Week);
                            }
                        }
                    }
                    UpdateProgress(700);
                    using (DataTable dt20 = AppLib.Data.Ingress_Migration.GetDutyRoster())
                    {
                        if (dt20 != null && dt20.Rows.Count > 0)
                        {
                            fileSchedule_Dutyroster = path + "tmscleventmsc.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt20, fileSchedule_Dutyroster);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileSchedule_Dutyroster), System.IO.Path.GetFileName(fileSchedule_Dutyroster), false, zipPesan))
                            {
                                File.Delete(fileSchedule_Dutyroster);
                            }
                        }
                    }
                    UpdateProgress(800);
                    using (DataTable dt21 = AppLib.Data.Ingress_Migration.GetDutyRosterCalendar())
                    {
                        if (dt21 != null && dt21.Rows.Count > 0)
                        {
                            fileSchedule_Dutyroster_Calendar = path + "tmscleventmsd.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt21, fileSchedule_Dutyroster_Calendar);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(fileSchedule_Dutyroster_Calendar), System.IO.Path.GetFileName(fileSchedule_Dutyroster_Calendar), false, zipPesan))
                            {
                                File.Delete(fileSchedule_Dutyroster_Calendar);
                            }
                        }
                    }

                    UpdateProgress(900);
                    using (DataTable dt22 = AppLib.Data.Ingress_Migration.GetDevice())
                    {
                        if (dt22 != null && dt22.Rows.Count > 0)
                        {
                            filedev_cmd = path + "device.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt22, filedev_cmd);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filedev_cmd), System.IO.Path.GetFileName(filedev_cmd), false, zipPesan))
                            {
                                File.Delete(filedev_cmd);
                            }
                        }
                    }
                    UpdateProgress(1000);
                    using (DataTable dt26 = AppLib.Data.Ingress_Migration.GetPlanner())
                    {
                        if (dt26 != null && dt26.Rows.Count > 0)
                        {
                            filePlanner = path + "Planner.csv";
                            AppLib.Data.Ingress_Migration.ToCSV(dt26, filePlanner);
                            if (zipHelper.AddFilesToZip(zipWelberixFileName, System.IO.Path.GetDirectoryName(filePlanner), System.IO.Path.GetFileName(filePlanner), false, zipPesan))
                            {
                                File.Delete(filePlanner);
                            }
                        }
                    }
                    // Reaching 1150 marks completion; the message that follows is shown only when
                    // no step threw.
                    UpdateProgress(1150);
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("work_in_progress..."), MessageBoxImage.Information);
                    #endregion
                }

            }
            catch (Exception ex)
            {
                // Any exception from a query, a CSV write or a zip step ends the export at that
                // step. Later tables are not exported, entries already added stay in the archive,
                // and only the exception message is shown.
                MainWindow.ShowMessageBox(ex.Message, MessageBoxImage.Error);
            }
            // Placed outside the try so the cursor is reset after both success and a caught error.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Sets the bar and then pumps the dispatcher, so the new value is drawn while the click
        /// handler still holds the UI thread.
        /// </summary>
        void UpdateProgress(double i)
        {
            prgMigrate.Value = i;
            DoEvents();
        }

        /// <summary>
        /// When called from the UI thread, Invoke at Background priority returns only after the
        /// queued empty delegate has run. That happens only once pending work of higher priority,
        /// such as layout and rendering, has been processed.
        /// </summary>
        void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
    }
}
