/*
 * Runs a fingerprint attendance terminal window: startup settles the database connection, an
 * optional login, the language and the date/time formats, and only then builds the controls and
 * starts the sensor. Each captured fingerprint goes from OnCapture to VerifyUser, which compares
 * it with every stored template, shows the matched employee and writes an audit record tagged with
 * the selected mode. Shared fields hold the last match (sUserBookmark, sEmpID, sEmpName,
 * blnTerminalUser), and ResetDisplay and the SleepTimer clear it later. A 500 ms timer moves a
 * software clock held in dtDateTime and redraws the three-needle gauge and the date and time
 * labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZKFPEngXControl;
using AppLib.lib;
using System.Threading.Tasks;
using System.Data;
using DevExpress.XtraGauges.Core.Model;
using BRASARIX.Properties;
using System.Media;
using AppLib;
using AppLib.core;
using System.IO;
using System.Threading;
using DevExpress.XtraEditors;
using AppBootstrap;

namespace BRASARIX
{
    public partial class Form1 : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Fingerprint engine, created and started in StartBRASARIX; its capture, image and quality
        /// events drive the whole verification flow.
        /// </summary>
        private ZKFPEngX FP_Sensor = null;
        /// <summary>
        /// Selected mode index, 0 to 5, set only by the SelectModeN methods; VerifyUser writes it
        /// into the audit record and the transaction log.
        /// </summary>
        private int iDisplayStyle = 0;
        /// <summary>
        /// Extra scales cloned from arcScale3 in StartBRASARIX so the minute and second needles
        /// each get their own value.
        /// </summary>
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScale1;
        private DevExpress.XtraGauges.Win.Gauges.Circular.ArcScaleComponent arcScale2;
        /// <summary>
        /// Re-entry guard for UpdateClock: 0 when idle and 1 while an update is running, so an
        /// overlapping call does nothing.
        /// </summary>
        private int ctr = 0;
        /// <summary>
        /// Date and time format strings, filled by GetSystemDateTimeFormat from a space-separated
        /// "date time" setting.
        /// </summary>
        private string sDateFormat = "";
        private string sTimeFormat = "";
        /// <summary>
        /// Cached weekday name for CurrentDayOfWeek, looked up again only when the day changes.
        /// </summary>
        private string sWeekday = "";
        /// <summary>
        /// Work code for the current verification; reset to the default timetable id before every
        /// attempt and replaced only when the work-code dialog is confirmed.
        /// </summary>
        private string sWKID = "";
        private DayOfWeek CurrentDayOfWeek = DayOfWeek.Sunday;
        /// <summary>
        /// Set only when the encrypted command line passes its hash check; LoadDefault reads it.
        /// </summary>
        private bool blnFormLoadSuccess = false;
        /// <summary>
        /// True when the pairing marker file exists beside the executable; it decides where the
        /// connection settings and the start time come from.
        /// </summary>
        private bool blnIsPairingSoftware = false;
        /// <summary>
        /// Filled by the activation or config check in pairing mode; when true the clock starts
        /// from the local time instead of the server time.
        /// </summary>
        private bool blnFirstLoad = false;
        /// <summary>
        /// Error text collected during startup and shown by the constructor when initialisation
        /// fails.
        /// </summary>
        private string sMessage = String.Empty;
        /// <summary>
        /// Bookmark of the last matched template; empty means no match, and BlinkSensorLed reads it
        /// to choose the LED pattern.
        /// </summary>
        private string sUserBookmark = string.Empty;
        /// <summary>
        /// One-shot timer that clears the result display; VerifyUser replaces it on each attempt
        /// and OnCapture stops it when a new finger arrives.
        /// </summary>
        private System.Windows.Forms.Timer SleepTimer;
        /// <summary>
        /// Result display time in milliseconds, so a verification result stays on screen for 10
        /// seconds.
        /// </summary>
        private int INITDISPLAY = 10000;
        /// <summary>
        /// Checked by the language combo handler; the reload branch runs while it is true.
        /// </summary>
        private bool boolInit = true;
        /// <summary>
        /// True when the last matched employee is terminated; that blocks the audit write and makes
        /// F12 open the audit window without an employee.
        /// </summary>
        private bool blnTerminalUser = false;
        /// <summary>
        /// Base font size for the mode labels: modes 1 and 2 use this plus one (11 pt), the others
        /// use it as is (10 pt).
        /// </summary>
        private int iSmallDataSize = 10;
        /// <summary>
        /// Software clock: seeded in StartBRASARIX and moved 500 ms by each timer tick, so it
        /// counts ticks rather than rereading the system clock; verification stamps use it.
        /// </summary>
        private DateTime dtDateTime = DateTime.MinValue;
        /// <summary>
        /// Details of the currently shown employee, kept so LoadLanguageText can rebuild the label
        /// in a new language and the audit window can open for that employee.
        /// </summary>
        private string sEmpID = string.Empty;
        private string sEmpName = string.Empty;
        private string sDateTime = string.Empty;

        /// <summary>
        /// Order matters: global settings and the startup language come first, then the pairing
        /// check, because InitializeApplication and ReadDatabaseConnection depend on both; controls
        /// are built only inside StartBRASARIX.
        /// </summary>
        public Form1(string[] arguments)
        {
            // Default database type; a valid command line replaces it.
            AppLib.IngressLib.SystemSettings.Database = DatabaseType.MDB;
            AppLib.IngressLib.SystemSettings.StartupPath = AppDomain.CurrentDomain.BaseDirectory;
            AppLib.IngressLib.SystemSettings.ServerPath = AppDomain.CurrentDomain.BaseDirectory;
            // The saved language index is set before any text is loaded, so startup messages
            // already use it.
            clsFuncs.SetLanguageCode_Startup(BRASARIX.Properties.Settings.Default.Language.ToString());
            try
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = StartupHelper.GetDefaultText();
                // Must run before InitializeApplication, which reads blnIsPairingSoftware and the
                // ServerPath set here.
                GetPairingSoftware();
                if (InitializeApplication(arguments) == true)
                {
                    if (LoadDefault() == true)
                    {
                        this.Cursor = Cursors.Arrow;
                        // A user id of 0 means the command line gave no verified user
                        // (ReadDatabaseConnection resets it to 0), so the login dialog must
                        // succeed first.
                        if (AppLib.IngressLib.SystemSettings.SystemUserID == 0)
                        {
                            wLogin frmLogin = new wLogin();
                            if (frmLogin.ShowDialog() == DialogResult.OK)
                            {
                                // StartBRASARIX creates the controls, so nothing on the form
                                // exists until this runs.
                                StartBRASARIX();
                                SetLanguageCode();
                            }
                            else
                                ShutDownBRASARIX();
                        }
                        else
                        {
                            StartBRASARIX();
                            SetLanguageCode();
                        }
                    }
                    else
                        ShutDownBRASARIX();
                }
                else
                {
                    // sMessage holds the reason InitializeApplication or ReadDatabaseConnection
                    // gave for failing.
                    ShowMessageBox(sMessage);
                    ShutDownBRASARIX();
                }
            }
            catch (Exception ex)
            {
                // Any startup exception shows the collected sMessage if there is one, otherwise
                // the exception text; the form is not shut down here.
                if (sMessage != string.Empty)
                    ShowMessageBox(sMessage, MessageBoxIcon.Error);
                else
                    ShowMessageBox(ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rewrites every visible text in the current language and rebuilds the user label from the
        /// stored employee fields, so a language switch keeps the current result on screen.
        /// </summary>
        private void LoadLanguageText()
        {
            lblMode1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_15);
            lblMode2.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_16);
            lblMode3.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_18) + "\r\n" + AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_19);
            lblMode4.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_20) + "\r\n" + AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_21);
            lblMode5.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_22) + "\r\n" + AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_23);
            lblMode6.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_24) + "\r\n" + AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_25);
            btnAuditData.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_26) + "\r\n";
            lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_34);
            // A non-empty user label means a result is showing; it is rebuilt in the new language,
            // with the terminated wording when the employee is terminated.
            if(lblUserInfo.Text != string.Empty)
            {
                if (!AppLib.Data.Function.IsTerminateUser(sEmpID))
                {
                    lblUserInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_TIMETABLE_7) + "\r\n" +
                          clsConst.MULTILANGUAL_STANDARD_113 + sEmpID + "\r\n" +
                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_53) + "\r\n" +
                          sEmpName + "\r\n" +
                          sDateTime + "\r\n" +
                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_WARNING_35);
                }
                else
                {
                    lblUserInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_STANDARD_91) + "\r\n" +
                          clsConst.MULTILANGUAL_STANDARD_113 + sEmpID + "\r\n" +
                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_53) + "\r\n" +
                          sEmpName + "\r\n" +
                          sDateTime + "\r\n";
                    lblTerminated.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOGIN_107) + "\r\n";
                }
            }
            else
                lblError.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_57);
            
            // The date label uses the software clock, so it agrees with the gauge and not with the
            // system time.
            DateTime t = dtDateTime;
            if (sDateFormat == string.Empty)
                lblDate.Text = string.Empty;
            else
            {
                CurrentDayOfWeek = t.DayOfWeek;
                sWeekday = AppLib.lib.clsFuncs.GetWeekdayNameByIndex(Convert.ToInt32(CurrentDayOfWeek), StartupHelper.GetNameByCode(BRASARIX.Properties.Settings.Default.Language));
                lblDate.Text = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(t, sDateFormat) +
                                      " / " + sWeekday;
            }
            // Reapplies the mode fonts so the bold mark stays on the current iDisplayStyle after
            // the texts change.
            SelectDisplayStyle(iDisplayStyle);
        }

        /// <summary>
        /// Get Pairing software
        /// </summary>
        protected void GetPairingSoftware()
        {
            // The file's presence alone switches pairing mode on; in that mode the server path
            // comes from a shared data file instead of the startup folder.
            if (System.IO.File.Exists(Application.StartupPath + "\\FaceDatabase.pam"))
            {
                blnIsPairingSoftware = true;
                AppLib.IngressLib.SystemSettings.ServerPath = StartupHelper.ReadCommonDataFile();
            }
            else
                blnIsPairingSoftware = false;
        }

        /// <summary>
        /// Returns true when the application can start. With no arguments, or when anything in the
        /// command-line path throws, it falls back to ReadDatabaseConnection.
        /// </summary>
        protected bool InitializeApplication(string[] args)
        {
            if (args == null || args.Length == 0)
                return ReadDatabaseConnection();
            else
            {
                try
                {
                    // The first argument is decrypted and split on a separator constant into at
                    // least eight fields: connection, database type, user id, software type,
                    // date-time format, language, server time and hash.
                    string[] sDecryptedCommandLine = FTEncryption.Mobile_GetDecryptedRequestData(args[0], clsConst.ENCRYPTION_STANDARD_68).Split(new string[] {clsConst.STRING_VALUE_56},StringSplitOptions.None);
                    
                    AppLib.IngressLib.SystemSettings.ConnectionString = sDecryptedCommandLine[0];
                    // Enum.Parse throws on an unknown name, and the catch below then turns that
                    // into the fallback path.
                    AppLib.IngressLib.SystemSettings.Database = (DatabaseType)Enum.Parse(typeof(DatabaseType), sDecryptedCommandLine[1]);
                    AppLib.IngressLib.SystemSettings.SystemUserID = clsCommon.ToInt(sDecryptedCommandLine[2]);
                                                                      
                    if (AppLib.IngressLib.SystemSettings.Database == DatabaseType.MDB)
                    {
                        AppLib.IngressLib.SystemSettings.IsEnableDAO = StartupHelper.IsSettingEnabled();
                        DatabaseManagement.GetMDBPath();
                    }

                    // Any software-type field other than the one compared here selects the
                    // biometric type.
                    if (sDecryptedCommandLine[3].Equals("Brasarix", StringComparison.InvariantCultureIgnoreCase))
                        AppLib.IngressLib.SystemSettings.SoftwareType = TypeOfSoftware.Brasarix;
                    else
                        AppLib.IngressLib.SystemSettings.SoftwareType = TypeOfSoftware.Biometric;

                    // A format field without a space throws inside GetSystemDateTimeFormat, which
                    // also ends in the fallback.
                    GetSystemDateTimeFormat(sDecryptedCommandLine[4]);
                    AppLib.IngressLib.SystemSettings.LanguageCode = sDecryptedCommandLine[5];
                    string sServerDateTime = sDecryptedCommandLine[6];
                    string sHashPassword = sDecryptedCommandLine[7];

                    // The command line is accepted only when the hash field equals the MD5 of the
                    // server time, the user id and fixed separators; on a mismatch the throw below
                    // leads to the fallback.
                    if (sHashPassword == FTEncryption.MD5_Hash(sServerDateTime + clsConst.STRING_VALUE_57 + sDecryptedCommandLine[2] + clsConst.STRING_VALUE_59))
                    {
                        blnFormLoadSuccess = true;
                        // In pairing mode the activation check decides blnFirstLoad, which later
                        // picks the clock's start time.
                        if (blnIsPairingSoftware)
                            blnFirstLoad = StartupHelper.IsDeviceActivationValid();

                        return true;
                    }
                    else
                        throw new Exception(clsConst.STRING_VALUE_60);
                }
                catch
                {
                    // This fallback resets SystemUserID to 0, so the values already assigned from
                    // a partly valid command line do not skip the login.
                    return ReadDatabaseConnection();
                }
            }
        }

        /// <summary>
        /// Loads the connection from local configuration and checks it. It returns true only when
        /// the connection works and the date-time format has been read; otherwise it puts the
        /// reason in sMessage.
        /// </summary>
        protected bool ReadDatabaseConnection()
        {
            // Forces the login dialog, because no user came from a verified command line.
            AppLib.IngressLib.SystemSettings.SystemUserID = 0;
            if (blnIsPairingSoftware)
                StartupHelper.LoadDatabaseConfig(ref blnFirstLoad);
            else
                DatabaseManagement.GetSoftwareConnection(AppLib.IngressLib.SystemSettings.StartupPath);

            if (AppLib.IngressLib.SystemSettings.ConnectionString != string.Empty)
            {
                // A connection string equal to the text 13 is a stored error result, not a
                // connection, and is reported with its own message.
                if (AppLib.IngressLib.SystemSettings.ConnectionString == 13.ToString())
                {
                    sMessage = clsFuncs.PopulateMultilangual_Original(clsConst.MULTILANGUAL_WARNING_5, clsConst.MULTILANGUAL_ERROR_53);
                    return false;
                }
                else
                {
                    if (DatabaseManagement.IsConnectionValid_ConnectionString())
                    {
                        AppLib.IngressLib.SystemSettings.AppLastUpdatedTime = clsFuncs.GetSystemSettingsValue(clsConst.SETTINGS_CODE_1);
                        // A true result from this write aborts startup with an error message.
                        if (clsFuncs.WriteSystemLastUpdatedTime())
                        {
                            sMessage = clsFuncs.PopulateMultilangual_Original(clsConst.MULTILANGUAL_WARNING_5, clsConst.MULTILANGUAL_ERROR_52);
                            return false;
                        }
                        // Outside the caller's try block, so a malformed format setting raises an
                        // exception that reaches the constructor's catch.
                        GetSystemDateTimeFormat(clsFuncs.GetSystemSettingsValue(clsConst.SETTINGS_CODE_4));
                        return true;
                    }
                }
            }

            // Reached when the connection string is empty or the connection fails; pairing mode
            // gets a longer combined message.
            if (blnIsPairingSoftware)
                sMessage = clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_WARNING_5) +
                        clsConst.STRING_VALUE_62 +
                        clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_TIMETABLE_16);
            else
                sMessage = clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_WARNING_4);

            return false;
        }

        /// <summary>
        /// Always returns true; it only seeds the weekday cache and may set the software type.
        /// </summary>
        protected bool LoadDefault()
        {
            CurrentDayOfWeek = DayOfWeek.Sunday;
            // Index 0 matches the Sunday set on the line above, so the cache and the stored day
            // agree until UpdateClock sees another day.
            sWeekday = AppLib.lib.clsFuncs.GetWeekdayNameByIndex(0, AppLib.IngressLib.SystemSettings.LanguageCode);

            if (!blnFormLoadSuccess)
            {
                // Only when the command line did not load settings does the marker file beside the
                // executable decide the software type.
                if (System.IO.File.Exists(Application.StartupPath + clsConst.STRING_VALUE_63))
                {
                    AppLib.IngressLib.SystemSettings.SoftwareType = TypeOfSoftware.Brasarix;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits "date time" on spaces: the first part becomes the date format and the second the
        /// time format; anything after a second space is ignored, and a value with no space throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected void GetSystemDateTimeFormat(string sDateTimeFormat)
        {
            string[] arrDateTime = sDateTimeFormat.Split(new char[] { ' ' });
            sDateFormat = arrDateTime[0];
            sTimeFormat = arrDateTime[1];
        }

        /// <summary>
        /// Maps a mode index 0 to 5 onto its SelectMode method; any other value leaves fonts and
        /// iDisplayStyle unchanged.
        /// </summary>
        private void SelectDisplayStyle(int iStyle)
        {
            switch (iStyle)
            {
                case 0:
                    SelectMode1();
                    break;
                case 1:
                    SelectMode2();
                    break;
                case 2:
                    SelectMode3();
                    break;
                case 3:
                    SelectMode4();
                    break;
                case 4:
                    SelectMode5();
                    break;
                case 5:
                    SelectMode6();
                    break;

            }
        }

        /// <summary>
        /// Builds the form, starts the sensor, seeds the clock, loads texts and system settings,
        /// and finally enables the clock timer, so UpdateClock never runs before the formats and
        /// the start time exist.
        /// </summary>
        protected void StartBRASARIX()
        {
            InitializeComponent();
            FP_Sensor = new ZKFPEngX();
            // Handlers are attached before InitEngine, so events raised once the engine starts
            // reach the form.
            FP_Sensor.OnCapture += OnCapture; FP_Sensor.OnImageReceived += OnImageReceived; FP_Sensor.OnFeatureInfo += OnFeatureInfo;
            FP_Sensor.InitEngine();
            lblTerminated.Visible = false;
            lblError.Visible = false;
            lblUserInfo.Visible = false;
            // The status label stays disabled during setup and is enabled again at the end of this
            // method.
            lblStatus.Enabled = false;
            lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_33);
            this.Text = StartupHelper.PadCaptionForControl(
                        AppLib.lib.clsConst.Application_Name + clsConst.STRING_VALUE_65 +
                        AppLib.lib.clsConst.Application_Version_Display, this);
            // The two new scales copy arcScale3's geometry (12 units over a full turn from -90 to
            // 270 degrees), so all needles share one dial but hold separate values.
            arcScale1 = circularGauge1.AddScale();
            arcScale2 = circularGauge1.AddScale();
            arcScale1.Assign(arcScale3);
            arcScale2.Assign(arcScale3);
            // The minute and second needles move to their own scales; the hour needle stays on
            // arcScale3.
            arcNeedle1.ArcScale = arcScale1;
            arcNeedle2.ArcScale = arcScale2;

            if (blnIsPairingSoftware)
            {
                // In pairing mode the clock starts from the server time unless blnFirstLoad is
                // set; otherwise it starts from the local time.
                if (blnFirstLoad)
                    dtDateTime = DateTime.Now;
                else
                    dtDateTime = StartupHelper.GetServerDateTime();
            }
            else
            {
                dtDateTime = DateTime.Now;
            }

            LoadLanguageText();
            LoadLanguages();
            // All system settings are read from one table, and the global settings object is
            // filled from it by setting code.
            using (DataTable dtSysSettings = AppLib.lib.clsFuncs.GetAllSystemSettings())
            {
                AppLib.IngressLib.SystemSettings.AppLastUpdatedTime = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_1);
                AppLib.IngressLib.SystemSettings.DateFormat = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_2);
                AppLib.IngressLib.SystemSettings.DateTimeFormat = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_4);
                AppLib.IngressLib.SystemSettings.TimeFormat = AppLib.lib.clsFuncs.GetEnum_TimeFormat(AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_5));
                AppLib.IngressLib.SystemSettings.PayrollDate = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_11);
                AppLib.IngressLib.SystemSettings.FirstDayOfWeek = AppLib.lib.clsFuncs.GetEnum_DayOfWeek(AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_7));
                AppLib.IngressLib.SystemSettings.PayrollCycle = AppLib.lib.clsFuncs.GetEnum_PayrollCycle(AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_10));
                // Flags are true only when the stored value equals the given constant; any other
                // value, empty included, means false.
                AppLib.IngressLib.SystemSettings.IsShowWorkCode = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_46) == clsConst.STRING_VALUE_7 ? true : false;
                AppLib.IngressLib.SystemSettings.IsWriteDebugLog = AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_67) == clsConst.STRING_VALUE_10 ? true : false;
                int iCalendarType = AppLib.lib.clsCommon.ToInt(AppLib.lib.clsFuncs.GetDataTableValue_Settings(dtSysSettings, AppLib.lib.clsConst.SETTINGS_CODE_80));
                // Calendar setting 1 selects Nepali, 2 Ethiopian, and every other value,
                // unparsable text included, Gregorian.
                if (iCalendarType == 1)
                {
                    AppLib.IngressLib.SystemSettings.Calendar = CalendarType.Nepali;
                }
                else if (iCalendarType == 2)
                {
                    AppLib.IngressLib.SystemSettings.Calendar = CalendarType.Ethiopian;
                }
                else AppLib.IngressLib.SystemSettings.Calendar = CalendarType.Gregorian;
            }
            lblStatus.Enabled = true;
            tmDateTime.Enabled = true;
        }

        protected void ShutDownBRASARIX()
        {
            // Ends the process at once with exit code 0, without the usual form close sequence.
            Environment.Exit(0);
        }

        /// <summary>
        /// Compares a captured template with every stored fingerprint and stops at the first match.
        /// It then shows the employee, plays a sound and arms the reset timer, and writes an audit
        /// record with a checksum for employees who are not terminated; a failed match shows an
        /// error instead.
        /// </summary>
        protected void VerifyUser(string sFgr)
        {
            try
            {
                string sFPBData = string.Empty;
                string sBookmark = string.Empty;
                // Takes the software-clock time once, so the label, checksum and audit record all
                // carry the same timestamp.
                DateTime dtVerify = dtDateTime;
                sUserBookmark = string.Empty;
                // All result state is cleared first, so a failed attempt never shows or records
                // the previous employee.
                sWKID = clsConst.TIMETABLE_DEFAULT_ID;
                sEmpID = string.Empty;
                sEmpName = string.Empty;
                lblTerminated.Visible = false;
                lblError.Visible = false;
                lblUserInfo.Visible = false;
                lblUserInfo.Text = string.Empty;
                picProfile.Image = GetDefaultProfilePicture();

                using (DataTable dtFPTemplate = AppLib.lib.clsFuncs.GetAllUserTemplate10())
                {
                    if (dtFPTemplate.Rows.Count > 0)
                    {
                        foreach (DataRow fprRow in dtFPTemplate.Rows)
                        {
                            sBookmark = fprRow[clsConst.SQL_COLUMN_139].ToString().Trim();

                            // Rows without a bookmark are skipped, because the bookmark is what
                            // identifies the match in the audit record.
                            if (sBookmark == string.Empty)
                                continue;

                            sFPBData = fprRow[clsConst.SQL_COLUMN_130].ToString();
                            bool isRegChanged = true;
                            // The engine compares the stored template with the capture; the ref
                            // arguments let it update the stored template string and report that
                            // through isRegChanged.
                            if (FP_Sensor.VerFingerFromStr(ref sFPBData, sFgr, true, ref isRegChanged))
                            {
                                sUserBookmark = sBookmark;
                                sEmpID = fprRow[clsConst.SQL_COLUMN_37].ToString();
                                sEmpName = fprRow[clsConst.SQL_COLUMN_94].ToString();

                                // The display time uses sTimeFormat only when it equals the one
                                // format constant; any other setting uses the standard format
                                // constant.
                                if (sTimeFormat == clsConst.VALIDATION_MESSAGE_3)
                                    sDateTime = dtVerify.ToString(sTimeFormat);
                                else
                                    sDateTime = dtVerify.ToString(clsConst.VALIDATION_MESSAGE_2);

                                if (AppLib.Data.Function.IsTerminateUser(sEmpID) != true)
                                {
                                    // With work codes on, the result shows only after the
                                    // work-code dialog is confirmed; if it is not confirmed none
                                    // of these display steps run, but the match is already kept in
                                    // sUserBookmark.
                                    if (AppLib.IngressLib.SystemSettings.IsShowWorkCode == true)
                                    {
                                        WorkCode frmWorkCode = new WorkCode();
                                        if (frmWorkCode.ShowDialog() == DialogResult.OK)
                                        {
                                            // A DB null photo shows the default picture; otherwise
                                            // the column holds Base64 text decoded into an image.
                                            if (Convert.IsDBNull(fprRow[clsConst.SQL_COLUMN_26]))
                                            {
                                                picProfile.Image = GetDefaultProfilePicture();
                                            }
                                            else
                                            {
                                                byte[] arrImgByte = Convert.FromBase64String(fprRow[clsConst.SQL_COLUMN_26].ToString());
                                               
                                                using (MemoryStream mStream = new MemoryStream(arrImgByte))
                                                {
                                                    picProfile.Image = Image.FromStream(mStream);
                                                }  
                                            }
                                            
                                            // The chosen work code replaces the default, and the
                                            // audit record below stores it.
                                            sWKID = frmWorkCode.ReturnWorkcode;
                                            lblTerminated.Visible = false;
                                            lblError.Visible = false;
                                            lblUserInfo.Visible = true;
                                            blnTerminalUser = false;
                                            lblUserInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_2) +
                                                              clsConst.STRING_VALUE_66 + sEmpID + "\r\n" +
                                                              AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_53) +
                                                              clsConst.STRING_VALUE_67 + sEmpName +
                                                              clsConst.STRING_VALUE_68 + sDateTime + "\r\n" +
                                                              AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_43);

                                            SoundPlayer sndPlayer = new SoundPlayer(BRASARIX.Properties.Resources.verified);
                                            sndPlayer.Play();
                                            // A new one-shot timer clears this result after
                                            // INITDISPLAY (10 s); it is subscribed right after
                                            // Start, and the first tick comes only after the
                                            // interval.
                                            SleepTimer = new System.Windows.Forms.Timer();
                                            SleepTimer.Interval = INITDISPLAY;
                                            SleepTimer.Start();
                                            SleepTimer.Tick += new EventHandler(tmSleepTimer_Tick);
                                        }
                                    }
                                    else
                                    {
                                        if (Convert.IsDBNull(fprRow[clsConst.SQL_COLUMN_26]))
                                        {
                                            picProfile.Image = GetDefaultProfilePicture();
                                        }
                                        else
                                        {
                                            byte[] arrImgByte = Convert.FromBase64String(fprRow[clsConst.SQL_COLUMN_26].ToString());
                                            using (MemoryStream mStream = new MemoryStream(arrImgByte))
                                            {
                                                picProfile.Image = Image.FromStream(mStream);
                                            }
                                        }

                                        lblTerminated.Visible = false;
                                        lblError.Visible = false;
                                        lblUserInfo.Visible = true;
                                        blnTerminalUser = false;
                                        lblUserInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_2) +
                                                          clsConst.STRING_VALUE_69 + sEmpID + "\r\n" +
                                                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_53) +
                                                          clsConst.STRING_VALUE_70 + sEmpName +
                                                          clsConst.STRING_VALUE_71 + sDateTime + "\r\n" +
                                                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_43);
                                        SoundPlayer sndPlayer = new SoundPlayer(BRASARIX.Properties.Resources.verified);
                                        sndPlayer.Play();
                                        SleepTimer = new System.Windows.Forms.Timer();
                                        SleepTimer.Interval = INITDISPLAY;
                                        SleepTimer.Start();
                                        SleepTimer.Tick += new EventHandler(tmSleepTimer_Tick);
                                    }
                                }
                                else
                                {
                                    if (Convert.IsDBNull(fprRow[clsConst.SQL_COLUMN_26]))
                                    {
                                        picProfile.Image = GetDefaultProfilePicture();
                                    }
                                    else
                                    {
                                        byte[] arrImgByte = Convert.FromBase64String(fprRow[clsConst.SQL_COLUMN_26].ToString());
                                        using (MemoryStream mStream = new MemoryStream(arrImgByte))
                                        {
                                            picProfile.Image = Image.FromStream(mStream);
                                        }
                                    }
                                    // A terminated employee is still shown with a photo and a
                                    // warning, but this flag stops the audit write below and the
                                    // work code goes back to the default.
                                    blnTerminalUser = true;
                                    lblUserInfo.Visible = true;
                                    lblTerminated.Visible = true;
                                    lblUserInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_2) +
                                                          clsConst.STRING_VALUE_72 + sEmpID + "\r\n" +
                                                          AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_53) +
                                                          clsConst.STRING_VALUE_73 + sEmpName +
                                                          clsConst.STRING_VALUE_74 + sDateTime + "\r\n";
                                    lblTerminated.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOGIN_107) + "\r\n";

                                    sBookmark = string.Empty;
                                    sWKID = clsConst.TIMETABLE_DEFAULT_ID;
                                    SoundPlayer sndPlayer = new SoundPlayer(BRASARIX.Properties.Resources.invalid_id);
                                    sndPlayer.Play();
                                    SleepTimer = new System.Windows.Forms.Timer();
                                    SleepTimer.Interval = INITDISPLAY;
                                    SleepTimer.Start();
                                    SleepTimer.Tick += new EventHandler(tmSleepTimer_Tick);
                                }
                                // The first matching template ends the search, so later rows are
                                // never compared.
                                break;
                            }
                            else
                            {
                                // A failed comparison clears the match state, so after the loop an
                                // empty bookmark means no row matched.
                                sUserBookmark = string.Empty;
                                sFPBData = string.Empty;
                                sWKID = clsConst.TIMETABLE_DEFAULT_ID;
                            }
                        }
                    }
                }

                // Also covers an empty template table, because the loop then never sets a
                // bookmark.
                if (sUserBookmark == string.Empty)
                {
                    sUserBookmark = string.Empty;
                    sBookmark = string.Empty;
                    lblError.Visible = true;

                    lblError.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_FACE_RECOG_13);

                    SoundPlayer nfPlayer = new SoundPlayer(BRASARIX.Properties.Resources.try_again_please);
                    nfPlayer.Play();
                    lblTerminated.Visible = false;
                    lblUserInfo.Visible = false;
                    lblUserInfo.Text = string.Empty;
                    picProfile.Image = GetDefaultProfilePicture();
                    SleepTimer = new System.Windows.Forms.Timer();
                    SleepTimer.Interval = INITDISPLAY;
                    SleepTimer.Start();
                    SleepTimer.Tick += new EventHandler(tmSleepTimer_Tick);
                }
                else
                {
                    if (blnTerminalUser == false)
                    {
                        // The machine serial number comes from the sensor's serial and product
                        // name through GetBRASARIXSerialNumber, and the checksum then binds the
                        // time, bookmark and that serial number.
                        string sMachineSerialNo = GetBRASARIXSerialNumber(FP_Sensor.SensorSN, FP_Sensor.ProduceName);
                        string sChecksum = AppLib.core.AttendanceAlgorithm.AuditData_GetCheckSum(dtVerify, sUserBookmark, sMachineSerialNo, clsConst.DATABASE_LOG_82);

                        // A mode index of -1 shows a warning instead of writing; the record and
                        // the transaction log are written only when it is 0 to 5.
                        if (iDisplayStyle == -1)
                            ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_WARNING_33), MessageBoxIcon.Exclamation);
                        else
                        {
                            // Insert into Audit Data Table.
                            if (AppLib.lib.clsSQL.AuditData_Create(sMachineSerialNo, sUserBookmark, clsConst.SQL_COLUMN_236, dtVerify.ToString(clsConst.VALIDATION_MESSAGE_2), iDisplayStyle.ToString(), sWKID, clsConst.SYSTEM_USER_1, sChecksum, clsConst.SYSTEM_USER_1))
                            {
                                // The transaction log entry is written only when AuditData_Create
                                // reports success.
                                AppLib.lib.clsFuncs.InsertDeviceTransactionLog(sMachineSerialNo, sUserBookmark, 0, dtVerify.ToString(clsConst.VALIDATION_MESSAGE_2),
                                                            iDisplayStyle, AppLib.lib.clsCommon.ToInt(sWKID), clsConst.SQL_COLUMN_237, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as bad Base64 photo data or a database error, becomes an error
                // box and leaves the display as it was at that moment.
                ShowMessageBox(ex.Message, MessageBoxIcon.Error);
            }
        }

        protected Bitmap GetDefaultProfilePicture()
        {
            return BRASARIX.Properties.Resources.profile_male;
        }

        /// <summary>
        /// Check if Brasarix software is activated
        /// </summary>
        public static bool IsBRASARIXActivated(string serialno, string model = "")
        {
            if (serialno.Trim() == string.Empty)
                return false;

            string sMySerialNo = GetBRASARIXSerialNumber(serialno, model);

            // The derived serial number is put straight into the SQL text, between two statement
            // parts.
            using (DataTable dtRegInfo = AppLib.lib.clsCommon.SQLDataTable(clsApp.SQLStatement_SelectColumns + sMySerialNo + clsApp.Select_RegistrationInfo))
            {
                if (dtRegInfo.Rows.Count > 0)
                {
                    bool isDeviceRestorationChecked = false;
                    // The check reads columns 1 and 2 of the first registration row; extra rows
                    // are ignored.
                    return AppLib.lib.clsFuncs.IsDeviceActivationValid_TrailCheck(sMySerialNo, dtRegInfo.Rows[0][1].ToString(), dtRegInfo.Rows[0][2].ToString(), false, ref isDeviceRestorationChecked) == 0;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the language list with 19 entries whose image indexes 0 to 18 match the 19 flag
        /// images, then selects the saved language, so that setting must lie in 0 to 18.
        /// </summary>
        private void LoadLanguages()
        {

            cboLanguage.Properties.Items.Clear();
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_LOG_3), clsConst.STRING_VALUE_75, 0);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_76), clsConst.STRING_VALUE_76, 1);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_67), clsConst.STRING_VALUE_77, 2);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_68), clsConst.STRING_VALUE_78, 3);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_69), clsConst.STRING_VALUE_79, 4);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_70), clsConst.STRING_VALUE_80, 5);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_71), clsConst.STRING_VALUE_81, 6);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_72), clsConst.STRING_VALUE_82, 7);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_73), clsConst.STRING_VALUE_83, 8);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_74), clsConst.STRING_VALUE_84, 9);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_75), clsConst.STRING_VALUE_85, 10);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_76), clsConst.STRING_VALUE_86, 11);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_77), clsConst.STRING_VALUE_87, 12);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_78), clsConst.STRING_VALUE_88, 13);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_79), clsConst.STRING_VALUE_89, 14);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_80), clsConst.STRING_VALUE_90, 15);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_81), clsConst.STRING_VALUE_91, 16);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_82), clsConst.STRING_VALUE_92, 17);
            cboLanguage.Properties.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_83), clsConst.STRING_VALUE_93, 18);

            // Selecting an item here raises the same SelectedIndexChanged event that saves and
            // reloads the language.
            cboLanguage.SelectedIndex = BRASARIX.Properties.Settings.Default.Language;
            AppLib.IngressLib.SystemSettings.LanguageCode = StartupHelper.GetNameByCode(BRASARIX.Properties.Settings.Default.Language);
            AppLib.IngressLib.SystemSettings.IsWindowServices = true;
        }

        /// <summary>
        /// Sets the language of the texts to the one chosen in the settings.
        /// </summary>
        protected void SetLanguageCode()
        {
            AppLib.IngressLib.SystemSettings.LanguageCode = StartupHelper.GetNameByCode(BRASARIX.Properties.Settings.Default.Language);
        }

        /// <summary>
        /// Builds an 8-character-at-most number from the allowed characters of a sensor serial,
        /// reading backwards for models that contain one of three markers and forwards, from the
        /// second character, otherwise. Each result passes through clsCommon.ToInt and back to
        /// text; an empty serial returns an empty string.
        /// </summary>
        public static string GetBRASARIXSerialNumber(string str, string model = "")
        {
            int iLength = str.Length;
            int iCounter = 1;
            int iResult = 0;
            string sMyStr = string.Empty;
            string sOneChar = string.Empty;
            // The model is lower-cased and one app-name prefix is removed before the marker test;
            // a null model would throw here.
            string sModel = model.ToLower().Replace(AppLib.lib.clsConst.APP_NAME_PACIFIC.ToLower(), string.Empty);

            if (sModel.Contains(clsConst.STRING_VALUE_96) == true || sModel.Contains(clsConst.STRING_VALUE_97) == true
                || sModel.Contains(clsConst.STRING_VALUE_98) == true)
            {
                iCounter = iLength - 1;
                // The outer loop repeats the backward scan when the ToInt round trip leaves fewer
                // than 8 characters and characters remain to read.
                while (iCounter >= 0 && sMyStr.Length < 8)
                {
                    // Reads from the last index towards 0, prepending each allowed character, so
                    // the kept characters keep their original order; for a 12-character serial it
                    // reads indexes 11 down to 0.
                    while (iCounter >= 0 && sMyStr.Length < 8)
                    {
                        sOneChar = str.Substring(iCounter, 1);
                        if (sOneChar == clsConst.STRING_VALUE_99 || sOneChar == clsConst.STRING_VALUE_100
                            || sOneChar == clsConst.STRING_VALUE_101 || sOneChar == clsConst.STRING_VALUE_102
                            || sOneChar == clsConst.STRING_VALUE_103 || sOneChar == clsConst.STRING_VALUE_104 || sOneChar == clsConst.STRING_VALUE_105 || sOneChar == clsConst.STRING_VALUE_106 || sOneChar == clsConst.STRING_VALUE_107
                            || sOneChar == clsConst.STRING_VALUE_108)
                            sMyStr = sOneChar + sMyStr;
                        iCounter--;
                    }
                    iResult = AppLib.lib.clsCommon.ToInt(sMyStr);
                    sMyStr = iResult.ToString();
                }
            }
            else
            {
                // iCounter starts at 1 here, so the first character of the serial is never read in
                // this branch.
                while (iCounter < iLength && sMyStr.Length < 8)
                {
                    sOneChar = str.Substring(iCounter, 1);
                    if (sOneChar == clsConst.STRING_VALUE_109 || sOneChar == clsConst.STRING_VALUE_110
                        || sOneChar == clsConst.STRING_VALUE_111 || sOneChar == clsConst.STRING_VALUE_112
                        || sOneChar == clsConst.STRING_VALUE_113 || sOneChar == clsConst.STRING_VALUE_114 || sOneChar == clsConst.STRING_VALUE_115 || sOneChar == clsConst.STRING_VALUE_116 || sOneChar == clsConst.STRING_VALUE_117
                        || sOneChar == clsConst.STRING_VALUE_118)
                    {
                        // Appends one allowed character and at once passes the text through ToInt
                        // and back, so the length test on the next pass sees the converted value.
                        sMyStr += sOneChar;
                        iResult = AppLib.lib.clsCommon.ToInt(sMyStr);
                        sMyStr = iResult.ToString();
                    }

                    iCounter++;
                }
            }
            return sMyStr;
        }

        /// <summary>
        /// Shows an information box owned by this form, with the software name as the caption.
        /// </summary>
        protected void ShowMessageBox(string sMessage)
        {
            MessageBox.Show(this, sMessage, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected void ShowMessageBox(string sMessage, MessageBoxIcon icon)
        {
            MessageBox.Show(this, sMessage, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// A quality value of 1 shows the prompt text; any other value clears the status line.
        /// </summary>
        private void OnFeatureInfo(int iQuality)
        {
            try
            {
                if (iQuality == 1)
                {
                    lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_34);
                }
                else
                {
                    lblStatus.Text = "";
                }
            }
            catch { }
        }
        /// <summary>
        /// Draws the sensor image straight into panel1 through a device-context handle at panel
        /// size, 130 by 184 pixels, then shows the status text; all errors are ignored.
        /// </summary>
        private void OnImageReceived(ref bool bImageValid)
        {
            try
            {
                Graphics gfx = panel1.CreateGraphics();
                FP_Sensor.PrintImageAt(gfx.GetHdc().ToInt32(), 0, 0, panel1.Width, panel1.Height);
                gfx.Dispose();
                lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_57);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs for each capture: clears any result still shown, verifies the new template, then
        /// starts the LED feedback and restores the prompt.
        /// </summary>
        private void OnCapture(bool bActionResult, object oTemplate)
        {
            // SleepTimer is null until the first verification; afterwards the old result is
            // cleared and its timer stopped, so it cannot clear the new result midway.
            if (this.SleepTimer != null)
            {
                ResetDisplay();
                SleepTimer.Stop();
            }

            Console.WriteLine(clsConst.STRING_VALUE_119);

            this.Cursor = Cursors.WaitCursor;

            try
            {
                lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_BASIC_56);
                string sFPTemplate = string.Empty;
                sFPTemplate = FP_Sensor.GetTemplateAsString();
                // VerifyUser sets sUserBookmark, and BlinkSensorLed below reads it to choose the
                // LED pattern, so the blink must start after this returns.
                VerifyUser(sFPTemplate);

            }
            catch
            {
            }

            // The LED sequence sleeps between steps, so it runs on a thread-pool task to keep the
            // window responsive.
            Task.Run(() => BlinkSensorLed());

            lblStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(clsConst.MULTILANGUAL_PROMPT_14);
            this.Refresh();
            this.Cursor = Cursors.Arrow;

        }

        protected void ThreadSleep()
        {
            // Fixed 50 ms pause between LED steps in BlinkSensorLed.
            Thread.Sleep(50);
        }

        /// <summary>
        /// Moves the software clock by 500 ms to match the timer interval, then redraws the hands,
        /// the time, the AM/PM label and the date; errors are ignored so one failure does not stop
        /// the clock.
        /// </summary>
        private void UpdateClock()
        {
            try
            {
                if (ctr == 0)
                {
                    ctr = ctr + 1;

                    // Updates dtDateTime and the local copy together; for example 09:59:59.750
                    // plus 500 ms gives 10:00:00.250.
                    DateTime dt = dtDateTime = dtDateTime.AddMilliseconds(500);
                    // The field arcScale3 takes the hour value, arcScale1 the minute and arcScale2
                    // the second, to match the needle assignments made in StartBRASARIX.
                    SetClockHands(dt, arcScale3, arcScale1, arcScale2);

                    // One time format uses a single pattern; the other writes the time and the
                    // AM/PM marker separately; any other format shows a fixed placeholder.
                    if (sTimeFormat == clsConst.VALIDATION_MESSAGE_3)
                    {
                        lblTime.Text = dt.ToString(clsConst.VALIDATION_MESSAGE_4);
                    }
                    else if (sTimeFormat == clsConst.VALIDATION_MESSAGE_2)
                    {
                        lblTime.Text = dt.ToString(clsConst.VALIDATION_MESSAGE_5);
                        lblAmPm.Text = dt.ToString(clsConst.VALIDATION_MESSAGE_6);
                    }
                    else
                        lblTime.Text = clsConst.STRING_VALUE_120;

                    if (sDateFormat == string.Empty)
                    {
                        lblDate.Text = string.Empty;
                    }
                    else
                    {
                        // The weekday name is looked up only when the day changes, such as just
                        // after midnight, and not on every tick.
                        if (CurrentDayOfWeek != dt.DayOfWeek)
                        {
                            CurrentDayOfWeek = dt.DayOfWeek;
                            sWeekday = AppLib.lib.clsFuncs.GetWeekdayNameByIndex(Convert.ToInt32(CurrentDayOfWeek), StartupHelper.GetNameByCode(BRASARIX.Properties.Settings.Default.Language));
                        }

                        lblDate.Text = AppLib.lib.clsCommon.ToDateTimeFormatByCalendarType(dt, sDateFormat) +
                                              clsConst.STRING_VALUE_121 + sWeekday;
                    }
                    ctr = ctr - 1;
                }
            }

            catch
            {

            }
        }

        /// <summary>
        /// Designer timer with a 500 ms interval; each tick advances the software clock once.
        /// </summary>
        private void tmDateTime_Tick(object sender, EventArgs e)
        {
            UpdateClock();
        }

        /// <summary>
        /// Turns a time into dial positions on a 0 to 12 scale: for 14:30:45, hour 2 + 30/60 = 2.5,
        /// minute (30 + 45/60) / 5 = 6.15, second 45 / 5 = 9. The parameter names differ from the
        /// fields passed in, so the first argument takes the hour value.
        /// </summary>
        private void SetClockHands(DateTime dt, IArcScale arcScale1, IArcScale arcScale2, IArcScale arcScale3)
        {
            // Hours 13 to 23 become 1 to 11; hour 12 stays 12 and hour 0 stays 0, and both
            // positions are the top of the dial.
            int iHour = (dt.Hour > 12) ? (dt.Hour - 12) : (dt.Hour);
            int iMinute = dt.Minute;
            int iSecond = dt.Second;

            arcScale1.Value = (iHour + ((float)iMinute / 60f));
            arcScale2.Value = (((float)iMinute + ((float)iSecond / 60f)) / 5f);
            arcScale3.Value = ((float)iSecond / 5f);
        }

        /// <summary>
        /// Returns the result area to idle and forgets the shown employee, so F12 and the audit
        /// button then open without an employee.
        /// </summary>
        private void ResetDisplay()
        {
            picProfile.Image = GetDefaultProfilePicture();
            lblError.Visible = false;
            lblTerminated.Visible = false;
            lblUserInfo.Visible = false;
            lblUserInfo.Text = string.Empty;
            sEmpID = string.Empty;
            sEmpName = string.Empty;
        }

        /// <summary>
        /// One-shot: the first tick clears the result and stops the timer.
        /// </summary>
        private void tmSleepTimer_Tick(object sender, EventArgs e)
        {
            ResetDisplay();
            SleepTimer.Stop();
        }

        /// <summary>
        /// Traces a rounded rectangle clockwise from the top-right corner; each corner arc lies in
        /// a square twice the radius wide, so a radius of 10 uses 20 by 20 corners.
        /// </summary>
        public void DrawRoundRect(Graphics g, Pen p, float X, float Y, float width, float height, float radius)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2, 270, 90);
            gp.AddArc(X + width - (radius * 2), Y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            gp.AddArc(X, Y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            gp.AddArc(X, Y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();
            g.DrawPath(p, gp);
            gp.Dispose();
        }

        private void Form1_Move(object sender, EventArgs e)
        {
            // Repaints the whole form after a move.
            this.Refresh();
        }

        /// <summary>
        /// Draws a black rounded border, radius 10, around the clip rectangle; width and height
        /// shrink by one pixel so the right and bottom edges stay inside the area. For a full 166
        /// by 213 repaint the path is 165 by 212.
        /// </summary>
        private void pnlFrame_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;

                DrawRoundRect(g, Pens.Black, e.ClipRectangle.Left + 0F, e.ClipRectangle.Top + 0F, e.ClipRectangle.Width - 1F, e.ClipRectangle.Height - 1F, 10f);

                base.OnPaint(e);
            }
            catch
            { }
        }

        /// <summary>
        /// Each SelectMode method makes its own label bold and the rest regular, keeping modes 1
        /// and 2 at one point larger, and stores its index in iDisplayStyle for the next audit
        /// record.
        /// </summary>
        private void SelectMode1()
        {
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Bold);
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 0;
        }
        private void SelectMode2()
        {
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Bold);
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 1;
        }
        private void SelectMode3()
        {
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Bold);
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 2;
        }
        private void SelectMode4()
        {
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Bold);
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 3;
        }
        private void SelectMode5()
        {
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Bold);
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 4;
        }
        private void SelectMode6()
        {
            lblMode6.Font = new Font(lblMode6.Font.Name, iSmallDataSize, FontStyle.Bold);
            lblMode1.Font = new Font(lblMode1.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode2.Font = new Font(lblMode2.Font.Name, iSmallDataSize + 1, FontStyle.Regular);
            lblMode3.Font = new Font(lblMode3.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode4.Font = new Font(lblMode4.Font.Name, iSmallDataSize, FontStyle.Regular);
            lblMode5.Font = new Font(lblMode5.Font.Name, iSmallDataSize, FontStyle.Regular);
            iDisplayStyle = 5;
        }

        private void lblMode1_Click(object sender, EventArgs e)
        {
            SelectMode1();
        }

        private void lblMode2_Click(object sender, EventArgs e)
        {
            SelectMode2();
        }

        private void lblMode3_Click(object sender, EventArgs e)
        {
            SelectMode3();
        }

        private void lblMode4_Click(object sender, EventArgs e)
        {
            SelectMode4();
        }

        private void lblMode5_Click(object sender, EventArgs e)
        {
            SelectMode5();
        }

        private void lblMode6_Click(object sender, EventArgs e)
        {
            SelectMode6();
        }

        /// <summary>
        /// KeyPreview lets the form handle these keys before the focused control: F1 to F6 select
        /// modes, F12 opens the audit window, and Escape asks to log out; F7 to F11 do nothing.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            Logout lo;
            switch (e.KeyCode)
            {
                case Keys.F1:
                    SelectMode1();
                    break;
                case Keys.F2:
                    SelectMode2();
                    break;
                case Keys.F3:
                    SelectMode3();
                    break;
                case Keys.F4:
                    SelectMode4();
                    break;
                case Keys.F5:
                    SelectMode5();
                    break;
                case Keys.F6:
                    SelectMode6();
                    break;
                case Keys.F12:
                    // A terminated employee's details are not passed on, so the audit window then
                    // opens without an employee.
                    if (!blnTerminalUser)
                    {
                        AuditData al = new AuditData(sEmpID, sEmpName);
                        al.ShowDialog(); 
                    }
                    else
                    {
                        AuditData ald = new AuditData(string.Empty, string.Empty);
                        ald.ShowDialog();
                    }
                    break;
                case Keys.Escape:
                    lo = new Logout();
                    // Only a confirmed logout ends the process; a cancel leaves the terminal
                    // running.
                    if (lo.ShowDialog() == DialogResult.OK)
                        ShutDownBRASARIX();
                    break;
                case Keys.F7:

                    break;

                case Keys.F8:

                    break;

                case Keys.F9:

                    break;

                case Keys.F10:

                    break;

                case Keys.F11:

                    break;

            }
        }

        /// <summary>
        /// The form already treats F4 as the mode-4 shortcut; marking it handled here keeps the
        /// language editor from also acting on that key.
        /// </summary>
        private void cboLanguage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
                e.Handled = true;
        }

        /// <summary>
        /// Saves the chosen index to the user settings at once, then sets the language code and
        /// reloads every text and the language list.
        /// </summary>
        private void cboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            BRASARIX.Properties.Settings.Default.Language = cboLanguage.SelectedIndex;
            BRASARIX.Properties.Settings.Default.Save();

            if (boolInit)
            {
                AppLib.IngressLib.SystemSettings.LanguageCode = StartupHelper.GetNameByCode(BRASARIX.Properties.Settings.Default.Language);
                AppLib.IngressLib.SystemSettings.IsWindowServices = true;
                LoadLanguageText();
                LoadLanguages();
            }
            else
                boolInit = false;
        }

        /// <summary>
        /// Opens the audit window for the employee shown now, or with empty values when none is
        /// shown.
        /// </summary>
        private void btnAuditData_Click(object sender, EventArgs e)
        {
            AuditData sls = new AuditData(sEmpID, sEmpName);
            sls.ShowDialog();
        }

        /// <summary>
        /// Every close request goes through the logout dialog: OK ends the process, and anything
        /// else cancels the close.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Logout lo = new Logout();
            if (lo.ShowDialog() == DialogResult.OK)
                ShutDownBRASARIX();
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Runs on a background task after a verification and sends fixed ControlSensor sequences
        /// 50 ms apart: with no match, code 12 once and code 13 twice (about 300 ms); with a match,
        /// code 11 once and code 13 once (about 200 ms). Errors are ignored.
        /// </summary>
        private void BlinkSensorLed()
        {
            Console.WriteLine(clsConst.STRING_VALUE_122);
            try
            {

                if (sUserBookmark == string.Empty)
                {
                    FP_Sensor.ControlSensor(12, 1);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(12, 0);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 1);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 0);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 1);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 0);
                    ThreadSleep();
                }
                else
                {
                    FP_Sensor.ControlSensor(11, 1);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(11, 0);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 1);
                    ThreadSleep();
                    FP_Sensor.ControlSensor(13, 0);
                    ThreadSleep();
                }
            }
            catch
            {
            }
        }
    } 
}
