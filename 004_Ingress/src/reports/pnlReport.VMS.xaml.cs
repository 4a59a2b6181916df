/*
 * Collects filter criteria for four visitor reports and shows the generated report in a shared
 * viewer panel. The integer report type (1 to 4) decides which filters are shown, which query
 * runs, which columns are added and under which name the filters are saved. LoadUI must run before
 * the buttons are used: it sets the type and user id, hides unused rows, restores the user's
 * last-saved filters and places the shared pnlReport in the main window's inner layout panel.
 * GenerateReport queries the data, adds display columns to the returned table, binds it to a
 * DevExpress report and then saves the filters as one "##"-joined string. The scheduler button
 * copies the same filters into a settings row and opens wReportOptions.
 */
using System;
using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using System.Data;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using System.Web;
using System.Net.Sockets;

using System.Xml.XPath;

using AppLib;
using AppLib.model;

using AppLib.lib;
using AppLib.IngressLib;

using AppLib.Data;
using AppLib.Data.model;
using DevExpress.Xpf.Editors;
using AppLib.Data.reports;

namespace Ingress.reports
{
    public partial class pnlReport_VMS : UserControl
    {
        /// <summary>
        /// Language the captions were last translated into. It starts empty, so the first LoadUI
        /// always translates; later calls translate only when SystemSettings.LanguageCode has
        /// changed.
        /// </summary>
        string language_code;
        /// <summary>
        /// Selected report: 1 visitor profile, 2 blacklist profile, 3 reserved visitor, 4 current
        /// status. It picks the layout, query, added columns, saved-settings name and scheduler
        /// report name. For other values GenerateReport returns from its default branch, and the
        /// scheduler dialog opens with no filters copied.
        /// </summary>
        int iReportType;
        /// <summary>
        /// Current user id, refreshed from SystemSettings on each LoadUI call; it keys the saved
        /// filter settings read and written by the load and save methods.
        /// </summary>
        int systemUserID;
        /// <summary>
        /// A single report viewer created with the control and reused for every report; ShowReport
        /// loads each new report into it, and LoadUI puts it into the main window's inner panel.
        /// </summary>
        pnlReport pnl;
        /// <summary>
        /// Report type defaults to 1 until LoadUI sets it. Any exception from InitializeComponent
        /// is caught without being reported.
        /// </summary>
        public pnlReport_VMS()
        {
            language_code = "";
            iReportType = 1;
            systemUserID = 0;
            pnl = new pnlReport();
            try
            {
                InitializeComponent();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Prepares the panel for one report type. It resets the date selector, hides the progress
        /// row, refreshes the user id and captions, clears the filter boxes, sets the row layout
        /// and caption, restores that type's saved filters, and shows the shared viewer. Any
        /// exception ends the method in the empty catch, so later steps, including placing the
        /// viewer, are skipped.
        /// </summary>
        public void LoadUI(int iReportType)
        {
            try
            {
                DateSel.init();

                // A zero-height row hides the progress bar; GenerateReport expands it to 40 pixels
                // while it works and collapses it again when done.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                systemUserID = SystemSettings.SystemUserID;
                if (language_code != SystemSettings.LanguageCode)
                {
                    PopulateMultilangual();
                    language_code = SystemSettings.LanguageCode;
                }

                // The boxes are cleared first because the loaders for types 3 and 4 don't set
                // every box (type 3 skips ID card, type 4 skips ID card and email). Without this,
                // the previous type's text would stay in the hidden boxes.
                txtCompany.Text = "";
                txtEmail.Text = "";
                txtIDCard.Text = "";
                txtMobile.Text = "";
                txtName.Text = "";

                // Must be stored before LoadUIByReportType, which reads the field rather than the
                // parameter.
                this.iReportType = iReportType;

                LoadUIByReportType();
                switch (this.iReportType)
                {
                    case 1:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrVisitorProfile");
                        LoadPreviouslyEnteredVisitorProfile();
                        break;
                    case 2:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrBlacklistProfile");
                        LoadPreviouslyEnteredBlacklistedVisitorProfile();
                        break;
                    case 3:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrReservedVisitorRecord");
                        LoadPreviouslyEnteredReservedVisitorProfile();
                        break;
                    case 4:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrCurrentStatus");
                        LoadPreviouslyCurrentStatus();
                        break;
                }
                // The viewer is placed even when the type is outside 1 to 4; in that case the
                // caption and filter boxes keep their current contents.
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sets group-box headers and button texts from the translation lookup. LoadUI calls it
        /// only when the language code differs from the one last used.
        /// </summary>
        protected void PopulateMultilangual()
        {
            gbCompany.Header = clsFuncs.PopulateMultilangual("StrCompanyName");
            gbIDCard.Header = clsFuncs.PopulateMultilangual("StrIDCard");
            gbName.Header = clsFuncs.PopulateMultilangual("StrName");
            gbEmail.Header = clsFuncs.PopulateMultilangual("StrEmail");
            gbMobile.Header = clsFuncs.PopulateMultilangual("StrMobile");

            btnGenerate.Content = clsFuncs.PopulateMultilangual("StrGenerate");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("StrAddToScheduler");
        }
        /// <summary>
        /// Collapses the ID card rows for types 3 and 4 and the email rows for type 4, matching the
        /// filters their queries accept. The other types get those rows back with Auto sizing, so
        /// switching from type 4 back to type 1 shows them again.
        /// </summary>
        private void LoadUIByReportType()
        {
            if (iReportType == 4)
            {
                grdIDCard.Height = new GridLength(0, GridUnitType.Pixel);
                grdIDCard1.Height = new GridLength(0, GridUnitType.Pixel);
                grdEmail.Height = new GridLength(0, GridUnitType.Pixel);
                grdEmail1.Height = new GridLength(0, GridUnitType.Pixel);
            }
            else if (iReportType == 3)
            {
                grdIDCard.Height = new GridLength(0, GridUnitType.Pixel);
                grdIDCard1.Height = new GridLength(0, GridUnitType.Pixel);
                grdEmail.Height = new GridLength(30, GridUnitType.Auto);
                grdEmail1.Height = new GridLength(35, GridUnitType.Auto);
            }
            else
            {
                grdIDCard.Height = new GridLength(30, GridUnitType.Auto);
                grdIDCard1.Height = new GridLength(35, GridUnitType.Auto);
                grdEmail.Height = new GridLength(30, GridUnitType.Auto);
                grdEmail1.Height = new GridLength(35, GridUnitType.Auto);
            }
        }
        /// <summary>
        /// Restores report 1 filters saved for the current user. The stored start and end dates are
        /// parsed and shown only when the saved date-combo index is 0; any other index is restored
        /// as the selection alone. A stored date that DateTime.Parse can't read throws, LoadUI's
        /// catch swallows it, and the text boxes stay empty.
        /// </summary>
        protected void LoadPreviouslyEnteredVisitorProfile()
        {
            VisitorProfileReport objREPORT = new VisitorProfileReport(systemUserID);
            if (objREPORT.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(objREPORT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(objREPORT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = objREPORT.CboDateSelectedIndex;
            }
            txtName.Text = objREPORT.Name;
            txtCompany.Text = objREPORT.CompanyName;
            txtIDCard.Text = objREPORT.IdCard;
            txtEmail.Text = objREPORT.Email;
            txtMobile.Text = objREPORT.MobileNo;
        }
        /// <summary>
        /// Same restore pattern as the visitor profile, reading the blacklist report's saved
        /// settings, with all five text boxes restored.
        /// </summary>
        protected void LoadPreviouslyEnteredBlacklistedVisitorProfile()
        {
            BlacklistedVisitorProfileReport objREPORT = new BlacklistedVisitorProfileReport(systemUserID);
            if (objREPORT.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(objREPORT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(objREPORT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = objREPORT.CboDateSelectedIndex;
            }
            txtName.Text = objREPORT.Name;
            txtCompany.Text = objREPORT.CompanyName;
            txtIDCard.Text = objREPORT.IdCard;
            txtEmail.Text = objREPORT.Email;
            txtMobile.Text = objREPORT.MobileNo;
        }
        /// <summary>
        /// Same restore pattern for the reserved visitor report. The ID card box is not restored
        /// because its row is hidden for this type.
        /// </summary>
        protected void LoadPreviouslyEnteredReservedVisitorProfile()
        {
            ReservedVisitorReport objREPORT = new ReservedVisitorReport(systemUserID);
            if (objREPORT.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(objREPORT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(objREPORT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = objREPORT.CboDateSelectedIndex;
            }
            txtName.Text = objREPORT.Name;
            txtCompany.Text = objREPORT.CompanyName;
            txtEmail.Text = objREPORT.Email;
            txtMobile.Text = objREPORT.MobileNo;
        }
        /// <summary>
        /// Current status restore: only name, company and mobile are restored, matching the rows
        /// LoadUIByReportType leaves visible for type 4.
        /// </summary>
        protected void LoadPreviouslyCurrentStatus()
        {
            CurrentStatusReport objREPORT = new CurrentStatusReport(systemUserID);
            if (objREPORT.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(objREPORT.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(objREPORT.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = objREPORT.CboDateSelectedIndex;
            }
            txtName.Text = objREPORT.Name;
            txtCompany.Text = objREPORT.CompanyName;
            txtMobile.Text = objREPORT.MobileNo;
        }

        /// <summary>
        /// Saves report 1 filters as one string: combo index, start date, end date (both
        /// yyyy-MM-dd), name, company, ID card, email and mobile, joined with "##". For example,
        /// index 0 with name "Ann" and the other boxes empty ends in "##Ann########", which keeps
        /// four empty fields after the name. The user's existing VisitorProfile record is updated
        /// if there is one; otherwise a new one is inserted.
        /// </summary>
        protected void SaveSettingsVisitorProfile()
        {
            string cboDateSelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;
            string selectedValue = cboDateSelectedIndex + "##" + dateStart.ToString("yyyy-MM-dd") + "##" + dateEnd.ToString("yyyy-MM-dd") + "##" + txtName.Text + "##" + txtCompany.Text + "##" + txtIDCard.Text + "##" + txtEmail.Text + "##" + txtMobile.Text;
            if (Function.CheckReportExisted(systemUserID, "VisitorProfile"))
            {
                Function.SaveReportSettingsSelectedField(systemUserID, selectedValue, "'VisitorProfile'");
            }
            else
            {
                Function.InsertReportSettingSelectedField(systemUserID, selectedValue, "'VisitorProfile'");
            }
        }
        /// <summary>
        /// Same eight-field layout as the visitor profile save, stored under
        /// BlacklistedVisitorProfile; it runs after both successful and empty blacklist results.
        /// </summary>
        protected void SaveSettingsBlacklisterVisitorProfile()
        {
            string cboDateSelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;
            string selectedValue = cboDateSelectedIndex + "##" + dateStart.ToString("yyyy-MM-dd") + "##" + dateEnd.ToString("yyyy-MM-dd") + "##" + txtName.Text + "##" + txtCompany.Text + "##" + txtIDCard.Text + "##" + txtEmail.Text + "##" + txtMobile.Text;
            if (Function.CheckReportExisted(systemUserID, "BlacklistedVisitorProfile"))
            {
                Function.SaveReportSettingsSelectedField(systemUserID, selectedValue, "'BlacklistedVisitorProfile'");
            }
            else
            {
                Function.InsertReportSettingSelectedField(systemUserID, selectedValue, "'BlacklistedVisitorProfile'");
            }
        }
        /// <summary>
        /// Seven fields: the ID card is left out, so the email sits where the other layouts put the
        /// ID card. The restore method reads named properties, so this order must match whatever
        /// ReservedVisitorReport parses.
        /// </summary>
        protected void SaveSettingsReservedVisitorProfile()
        {
            string cboDateSelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;
            string selectedValue = cboDateSelectedIndex + "##" + dateStart.ToString("yyyy-MM-dd") + "##" + dateEnd.ToString("yyyy-MM-dd") + "##" + txtName.Text + "##" + txtCompany.Text + "##" + txtEmail.Text + "##" + txtMobile.Text;
            if (Function.CheckReportExisted(systemUserID, "ReservedVisitorProfile"))
            {
                Function.SaveReportSettingsSelectedField(systemUserID, selectedValue, "'ReservedVisitorProfile'");
            }
            else
            {
                Function.InsertReportSettingSelectedField(systemUserID, selectedValue, "'ReservedVisitorProfile'");
            }
        }
        /// <summary>
        /// Six fields: combo index, two dates, name, company and mobile; the email and ID card
        /// boxes are not part of this report's settings.
        /// </summary>
        protected void SaveSettingsCurrentStatus()
        {
            string cboDateSelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dateStart = DateSel.datStart.DateTime;
            DateTime dateEnd = DateSel.datEnd.DateTime;
            string selectedValue = cboDateSelectedIndex + "##" + dateStart.ToString("yyyy-MM-dd") + "##" + dateEnd.ToString("yyyy-MM-dd") + "##" + txtName.Text + "##" + txtCompany.Text + "##" + txtMobile.Text;
            if (Function.CheckReportExisted(systemUserID, "CurrentStatus"))
            {
                Function.SaveReportSettingsSelectedField(systemUserID, selectedValue, "'CurrentStatus'");
            }
            else
            {
                Function.InsertReportSettingSelectedField(systemUserID, selectedValue, "'CurrentStatus'");
            }
        }
        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            GenerateReport();
        }
        /// <summary>
        /// Shows the progress row, runs the query for the current type, adds display columns to
        /// every row, builds and shows the report, and then saves the filters. An empty or null
        /// result shows a no-records message but still saves the filters. Exceptions are logged;
        /// the progress row then stays open and the filters are not saved.
        /// </summary>
        protected void GenerateReport()
        {
            try
            {
                // Passing null removes any running animation on Value. Without this, an earlier
                // animation would keep overriding the local value and the reset to 0 would not
                // show.
                prgBarGenerate.BeginAnimation(ProgressBar.ValueProperty, null);
                prgBarGenerate.Value = 0;

                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Both labels are looked up once per run. A row whose type_of_visitor is exactly
                // "D" gets the default-visitor label; any other value, including empty, gets the
                // blacklisted label.
                string langDefId = clsFuncs.PopulateMultilangual("StrDefaultVisitor");
                string langBlacklisted = clsFuncs.PopulateMultilangual("StrBlacklistVisitor");

                DateTime dateStart = DateSel.datStart.DateTime;
                DateTime dateEnd = DateSel.datEnd.DateTime;

                DataTable dt;
                byte[] defaultProfileImage;

                Report objREPORT = new Report();

                Function.SetPercentPrgBar(prgBarGenerate, 80, 4);

                switch (iReportType)
                {
                    case 1:
                        // Type 1 passes all five trimmed boxes. Types 3 and 4 pass fewer, matching
                        // the rows hidden for them.
                        dt = clsSQL.VMS_Report_VisitorProfile(dateStart, dateEnd, txtName.Text.Trim(), txtIDCard.Text.Trim(), txtCompany.Text.Trim(), txtEmail.Text.Trim(), txtMobile.Text.Trim());
                        // Null and zero-row results both take the else branch, so the report is
                        // only built when there is at least one row.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            objREPORT.iTotalRecord = dt.Rows.Count;
                            objREPORT.sUserName = SystemSettings.SystemUserName;
                            objREPORT.sLanguageCode = SystemSettings.LanguageCode;

                            // Columns are added to the query result so the report can bind to
                            // decoded image bytes and translated text. They are filled row by row
                            // below.
                            dt.Columns.Add("image_photo_pass", typeof(byte[]));
                            dt.Columns.Add("type_of_visitor_format");

                            // The default image is loaded once per run and shared by every row
                            // without a photo.
                            defaultProfileImage = GetDefaultProfileImage();

                            foreach (DataRow dr in dt.Rows)
                            {
                                // A non-empty photo is decoded from base64. An invalid string
                                // throws FormatException, which ends generation in the outer catch
                                // after some rows may already be changed.
                                if (dr["profile_photo_pass"].ToString() != "")
                                {
                                    dr["image_photo_pass"] = Convert.FromBase64String(dr["profile_photo_pass"].ToString());
                                }
                                else
                                {
                                    dr["image_photo_pass"] = defaultProfileImage;
                                }
                                dr["type_of_visitor_format"] = (dr["type_of_visitor"].ToString() == "D" ? langDefId : langBlacklisted);
                            }

                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            // objREPORT carries the row count, user name and language into the
                            // report. The DataMember "DATA" names the member the report reads from
                            // its data source.
                            VisitorProfile report = new VisitorProfile(objREPORT);
                            report.DataSource = dt;
                            report.DataMember = "DATA";

                            ShowReport(report);

                            // Settings are saved only after ShowReport succeeds, so a failure
                            // while building the report leaves the previous saved filters
                            // unchanged.
                            SaveSettingsVisitorProfile();
                        }
                        else
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                            SaveSettingsVisitorProfile();
                            return;
                        }
                        break;
                    case 2:
                        // Blacklist report: the same five filters and the same per-row photo and
                        // label work as the visitor profile.
                        dt = clsSQL.VMS_Report_BlacklistedProfile(dateStart, dateEnd, txtName.Text.Trim(), txtIDCard.Text.Trim(), txtCompany.Text.Trim(), txtEmail.Text.Trim(), txtMobile.Text.Trim());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            objREPORT.iTotalRecord = dt.Rows.Count;
                            objREPORT.sUserName = SystemSettings.SystemUserName;
                            objREPORT.sLanguageCode = SystemSettings.LanguageCode;

                            dt.Columns.Add("image_photo_pass", typeof(byte[]));
                            dt.Columns.Add("type_of_visitor_format");

                            defaultProfileImage = GetDefaultProfileImage();

                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr["profile_photo_pass"].ToString() != "")
                                {
                                    dr["image_photo_pass"] = Convert.FromBase64String(dr["profile_photo_pass"].ToString());
                                }
                                else
                                {
                                    dr["image_photo_pass"] = defaultProfileImage;
                                }
                                dr["type_of_visitor_format"] = (dr["type_of_visitor"].ToString() == "D" ? langDefId : langBlacklisted);
                            }

                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            BlacklistProfile report = new BlacklistProfile(objREPORT);
                            report.DataSource = dt;
                            report.DataMember = "DATA";

                            ShowReport(report);

                            SaveSettingsBlacklisterVisitorProfile();
                        }
                        else
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                            SaveSettingsBlacklisterVisitorProfile();
                            return;
                        }
                        break;
                    case 3:
                        // The reserved visitor query takes no ID card, and it needs one extra
                        // display column for the formatted later date and time.
                        dt = clsSQL.VMS_Report_PrebookProfile(dateStart, dateEnd, txtName.Text.Trim(), txtCompany.Text.Trim(), txtEmail.Text.Trim(), txtMobile.Text.Trim());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            objREPORT.iTotalRecord = dt.Rows.Count;
                            objREPORT.sUserName = SystemSettings.SystemUserName;
                            objREPORT.sLanguageCode = SystemSettings.LanguageCode;

                            dt.Columns.Add("image_photo_pass", typeof(byte[]));
                            dt.Columns.Add("type_of_visitor_format");
                            dt.Columns.Add("laterDateAndTime");


                            defaultProfileImage = GetDefaultProfileImage();

                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr["profile_photo_pass"].ToString() != "")
                                {
                                    dr["image_photo_pass"] = Convert.FromBase64String(dr["profile_photo_pass"].ToString());
                                }
                                else
                                {
                                    dr["image_photo_pass"] = defaultProfileImage;
                                }

                                dr["type_of_visitor_format"] = (dr["type_of_visitor"].ToString() == "D" ? langDefId : langBlacklisted);

                                // The raw later_date_and_time value is formatted by clsCommon for
                                // the configured calendar type and written to the new column; the
                                // source column is kept unchanged.
                                dr["laterDateAndTime"] = clsCommon.ToDateTimeFormatByCalendarType(dr["later_date_and_time"].ToString());
                            }

                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            PrebookProfile report = new PrebookProfile(objREPORT);
                            report.DataSource = dt;
                            report.DataMember = "DATA";

                            ShowReport(report);

                            SaveSettingsReservedVisitorProfile();
                        }
                        else
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                            SaveSettingsReservedVisitorProfile();
                            return;
                        }
                        break;
                    case 4:
                        // Current status: only name, company and mobile are passed, and two extra
                        // text columns are added for the report to bind.
                        dt = clsSQL.VMS_Report_CurrentStatus(dateStart, dateEnd, txtName.Text.Trim(), txtCompany.Text.Trim(), txtMobile.Text.Trim());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            objREPORT.iTotalRecord = dt.Rows.Count;
                            objREPORT.sUserName = SystemSettings.SystemUserName;
                            objREPORT.sLanguageCode = SystemSettings.LanguageCode;

                            dt.Columns.Add("image_photo_pass", typeof(byte[]));
                            dt.Columns.Add("type_of_visitor_format");
                            dt.Columns.Add("visitor_statusname");
                            dt.Columns.Add("c_block_status_format");

                            defaultProfileImage = GetDefaultProfileImage();

                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr["profile_photo_pass"].ToString() != "")
                                {
                                    dr["image_photo_pass"] = Convert.FromBase64String(dr["profile_photo_pass"].ToString());
                                }
                                else
                                {
                                    dr["image_photo_pass"] = defaultProfileImage;
                                }

                                dr["type_of_visitor_format"] = (dr["type_of_visitor"].ToString() == "D" ? langDefId : langBlacklisted);

                                // ReservedType is compared as text: "-1" gives the default-visitor
                                // label, "0" walk-in, "1" pre-book, and any other value, including
                                // empty, gives an empty status name. For example, a row whose
                                // ReservedType is 0 gets the translated walk-in text.
                                switch(dr["ReservedType"].ToString())
                                {
                                    case "-1": dr["visitor_statusname"] = clsFuncs.PopulateMultilangual("StrDefaultVisitor");
                                        break;
                                    case "0": dr["visitor_statusname"] = clsFuncs.PopulateMultilangual("StrWalkIn");
                                        break;
                                    case "1": dr["visitor_statusname"] = clsFuncs.PopulateMultilangual("StrPreBook");
                                        break;
                                    default:
                                        dr["visitor_statusname"] = "";
                                        break;
                                }

                                // Unlike later_date_and_time in type 3, timeInOut is overwritten
                                // in place with its calendar-formatted text instead of being
                                // copied to a new column.
                                dr["timeInOut"] = clsCommon.ToDateTimeFormatByCalendarType(dr["timeInOut"].ToString());
                            }

                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            CurrentStatus report = new CurrentStatus(objREPORT);
                            report.DataSource = dt;
                            report.DataMember = "DATA";

                            ShowReport(report);

                            SaveSettingsCurrentStatus();
                        }
                        else
                        {
                            Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                            MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Information);
                            SaveSettingsCurrentStatus();
                            return;
                        }
                        break;
                    // An unknown type returns before any query runs; the progress row opened above
                    // stays visible.
                    default:
                        return;
                }
            }
            catch (Exception exc)
            {
                // Logs with the class and method names; the user sees no message here.
                clsFuncs.WriteErrorLog("pnlReport_VMS", "GenerateReport()", "", exc.ToString());
            }
        }

        /// <summary>
        /// Loads the report into the shared viewer first and then builds its document. In
        /// DevExpress, the true argument to CreateDocument asks for pages to be built in the
        /// background while the viewer is already showing.
        /// </summary>
        protected void ShowReport(DevExpress.XtraReports.UI.XtraReport report)
        {
            pnl.LoadUI(report,"");
            report.CreateDocument(true);
        }

        /// <summary>
        /// Returns the bytes of the placeholder photo used for rows with no stored photo.
        /// GenerateReport calls it once per run and puts the same array into each such row.
        /// </summary>
        protected byte[] GetDefaultProfileImage()
        {
            BitmapImage biSummaryTab;
            // The resource path is passed as a relative URI and resolved against the application.
            biSummaryTab = new BitmapImage(new Uri("/Resources/unknown-user.png", UriKind.Relative));

            // Bytes are read from the file when the bitmap's StreamSource is a FileStream. In every
            // other case the bitmap is encoded as PNG.
            using (FileStream fileStream = biSummaryTab.StreamSource as FileStream)
            {
                //This is if you get the file from a file stream
                if (fileStream != null)
                    using (FileStream fs = new FileStream(fileStream.Name, FileMode.Open, FileAccess.Read))
                    {
                        byte[] data = new byte[fs.Length];
                        fs.Read(data, 0, clsCommon.ToInt(fs.Length));
                        return data;
                    }
            }
            // The fallback encodes the loaded bitmap as PNG into memory, so the result is PNG
            // bytes whatever the resource's original encoding.
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(biSummaryTab));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Fills a scheduler settings row with the current report's name and filters, then opens
        /// the scheduler options dialog. Date settings are not copied here; only the report name
        /// and the text filters the type uses are written. The report name strings are the same
        /// keys the save methods use.
        /// </summary>
        private void btnAddToScheduler_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            try
            {
                // Writing to Rows[0] requires the returned table to have at least one row; with no
                // row, the exception ends in the catch below and the dialog doesn't open.
                DataTable datReportSettings = Function.GetAddReportScheduler();

                // Types 3 and 4 skip the ID card and, for 4, email columns, matching the hidden
                // rows. An unknown type writes nothing but still opens the dialog.
                switch (iReportType)
                {
                    case 1:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrAddToReportScheduler");
                        datReportSettings.Rows[0]["ReportName"] = "VisitorProfile";
                        datReportSettings.Rows[0]["full_name"] = txtName.Text;
                        datReportSettings.Rows[0]["company_name"] = txtCompany.Text;
                        datReportSettings.Rows[0]["id_passport_number"] = txtIDCard.Text;
                        datReportSettings.Rows[0]["email_address"] = txtEmail.Text;
                        datReportSettings.Rows[0]["mobile_no"] = txtMobile.Text;
                        break;
                    case 2:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrAddToReportScheduler");
                        datReportSettings.Rows[0]["ReportName"] = "BlacklistedVisitorProfile";
                        datReportSettings.Rows[0]["full_name"] = txtName.Text;
                        datReportSettings.Rows[0]["company_name"] = txtCompany.Text;
                        datReportSettings.Rows[0]["id_passport_number"] = txtIDCard.Text;
                        datReportSettings.Rows[0]["email_address"] = txtEmail.Text;
                        datReportSettings.Rows[0]["mobile_no"] = txtMobile.Text;
                        break;
                    case 3:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrAddToReportScheduler");
                        datReportSettings.Rows[0]["ReportName"] = "ReservedVisitorProfile";
                        datReportSettings.Rows[0]["full_name"] = txtName.Text;
                        datReportSettings.Rows[0]["company_name"] = txtCompany.Text;
                        datReportSettings.Rows[0]["email_address"] = txtEmail.Text;
                        datReportSettings.Rows[0]["mobile_no"] = txtMobile.Text;
                        break;
                    case 4:
                        MainWindow.layoutPanel_Inner.Caption = clsFuncs.PopulateMultilangual("StrAddToReportScheduler");
                        datReportSettings.Rows[0]["ReportName"] = "CurrentStatus";
                        datReportSettings.Rows[0]["full_name"] = txtName.Text;
                        datReportSettings.Rows[0]["company_name"] = txtCompany.Text;
                        datReportSettings.Rows[0]["mobile_no"] = txtMobile.Text;
                        break;
                }

                // LoadAddFromReport receives the filled row before LoadUI runs, so the dialog
                // starts with these values.
                wReportOptions wIO = new wReportOptions();
                wIO.LoadAddFromReport(datReportSettings);
                wIO.LoadUI("");

                // The wait cursor is reset before the modal dialog opens.
                this.Cursor = Cursors.Arrow;
                // The success message appears only when the dialog returns true and reports
                // ReloadData; cancelling shows nothing.
                if (wIO.ShowDialog() == true)
                {
                    if (wIO.ReloadData)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("StrSuccessfullyAddedToReportScheduler"), MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here too because an exception before the dialog opens would
                // otherwise leave the wait cursor showing.
                this.Cursor = Cursors.Arrow;
                clsFuncs.WriteErrorLog(this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.ToString());
            }
        }    }
}
