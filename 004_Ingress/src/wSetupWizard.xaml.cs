/*
 * Runs a setup wizard window that steps through four tab pages: basic date and time settings,
 * company and dealer details, the first admin user and departments. On first startup it fills the
 * basic page from the machine's culture and region and leaves the company fields blank. Otherwise
 * it fills both pages from stored system settings and company data. The Next buttons save the
 * current page through Function and only advance m_intPageIndex when the save succeeds. ShowPage
 * is the only path that moves tabControl1, because tabControl1_SelectionChanged forces the tab
 * back to m_intPageIndex. Window_Closing uses the two success flags to decide whether closing
 * counts as a cancelled setup, which CancelSetup reports.
 */
using IngressLib = AppLib.IngressLib;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using Ingress.Wizard;
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using AppLib.IngressLib;

namespace Ingress
{
    public partial class wSetupWizard
    {
        /// <summary>
        /// Chooses between culture-derived defaults with blank company fields and values read back
        /// from storage; it also turns on the cancel prompt and the flexi schedule switch in
        /// Window_Closing and SaveCompanyInfo.
        /// </summary>
        private bool m_blnFirstStartup;
        /// <summary>
        /// Set only by a successful SaveInitialValue. It gates the move to page 1, and
        /// Window_Closing reads it to decide whether a first-startup close is a cancel.
        /// </summary>
        private bool m_blnInitSuccess;
        /// <summary>
        /// Set true only when SaveCompanyInfo saves, and reset to false on every other path through
        /// it. It gates the move to page 2 and the closing check.
        /// </summary>
        private bool m_blnCompanySuccess;
        /// <summary>
        /// Starts true, so CancelSetup reports a cancel unless Window_Closing ran and cleared it.
        /// </summary>
        private bool m_blnCancel;
        /// <summary>
        /// Raised by ShowPage around its tab change so that tabControl1_SelectionChanged lets that
        /// change through instead of reverting it.
        /// </summary>
        private bool m_blnLoading;
        /// <summary>
        /// The wizard page that should be visible, from 0 to 3 as handled by ShowPage; tabControl1
        /// is kept on this index.
        /// </summary>
        private int m_intPageIndex;
        /// <summary>
        /// Language used for every message box and caption lookup in this window;
        /// PopulateMultilangual updates it.
        /// </summary>
        private string m_strLanguageCode;
        /// <summary>
        /// Holds the translated Label_SelectedItem text and is refreshed on every language change.
        /// </summary>
        private string m_strSelectedItem;

        /// <summary>
        /// Static reference to the most recently constructed wizard, assigned first thing in the
        /// constructor.
        /// </summary>
        internal static DXWindow Instance;

        /// <summary>
        /// Resets every field to its default, then builds the window. Any exception is swallowed,
        /// so a failure part way through leaves the window with whatever was loaded up to that
        /// point.
        /// </summary>
        public wSetupWizard(bool firstStartup)
        {
            m_blnFirstStartup = false;
            m_blnInitSuccess = false;
            m_blnCompanySuccess = false;
            m_blnCancel = true;
            m_blnLoading = false;
            m_intPageIndex = 0;
            m_strLanguageCode = string.Empty;
            m_strSelectedItem = string.Empty;

            try
            {
                // Assigned before InitializeComponent, so Instance already points here while the
                // window is still being built.
                Instance = this;

                InitializeComponent();
                Ingress.Helpers.AppHelper.InitializeWindow(this);

                ThemeManager.SetThemeName(tabControl1, "Office2013White");
                // Bindings in the XAML resolve against the main window object rather than against
                // this wizard.
                this.DataContext = MainWindow.objMainWindow;

                m_blnFirstStartup = firstStartup;
                // Applies the language already stored in SystemSettings. The argument false skips
                // pnlWUser1, which is only refreshed when the user changes the language later.
                PopulateMultilangual(SystemSettings.LanguageCode, false);
                //load dropdownlist
                LoadDropdownlist();
                //load default
                LoadDefault();

                LoadMultiLangualDropdown();

                // Detaching before attaching keeps a single subscription, so one popup close runs
                // the language switch only once.
                cboLanguage.PopupClosed -= cboLanguage_PopupClosed;
                cboLanguage.PopupClosed += new DevExpress.Xpf.Editors.ClosePopupEventHandler(cboLanguage_PopupClosed);
            }
            catch { }
        }
        #region "Load"
        /// <summary>
        /// Fills the fixed-text lists. The exact strings "DD/MM/YYYY", "24HRS", "ACTUAL" and the
        /// rest are compared literally in LoadDefault_Initial, SaveInitialValue and GetDateFormat,
        /// so renaming one here breaks those matches.
        /// </summary>
        protected void LoadDropdownlist()
        {
            cboDateFormat.Items.Clear();
            cboDateFormat.Items.Add("DD/MM/YYYY");
            cboDateFormat.Items.Add("MM/DD/YYYY");
            cboDateFormat.Items.Add("YYYY/MM/DD");

            cboTimeFormat.Items.Clear();
            cboTimeFormat.Items.Add("24HRS");
            cboTimeFormat.Items.Add("12HRS");

            cboHourFormat.Items.Clear();
            cboHourFormat.Items.Add("ACTUAL");
            cboHourFormat.Items.Add("DECIMAL");

            cboCountry.Items.Clear();
            // Only the first column of each country row is used, trimmed. LoadDefault_Initial and
            // LoadDefault_Company select a country by comparing against these strings.
            using (DataTable dt = clsFuncs.GetAllCounrtyName())
            {
                foreach (DataRow dr in dt.Rows)
                {
                    cboCountry.Items.Add(dr[0].ToString().Trim());
                }
            }

            cboTimezone.Items.Clear();
            // Timezones come through ItemsSource rather than Items. LoadDefault_Company selects
            // one by its text.
            cboTimezone.ItemsSource = clsFuncs.GetAllTimeZoneSelection();
        }
        /// <summary>
        /// Fills the two lists whose text depends on the language, so it is run again after a
        /// language switch. Because the text changes with the language, SaveInitialValue stores
        /// these selections by index rather than by text.
        /// </summary>
        protected void LoadMultiLangualDropdown()
        {
            cboCalendarType.Items.Clear();
            cboCalendarType.Items.Add(clsFuncs.PopulateMultilangual("CalendarType_Gregorian"));
            cboCalendarType.Items.Add(clsFuncs.PopulateMultilangual("CalendarType_Paydate"));
            cboCalendarType.Items.Add(clsFuncs.PopulateMultilangual("CalendarType_Roster"));

            // The order Sunday to Saturday follows DayOfWeek numbering, with Sunday as 0.
            // LoadDefault_Initial depends on this when it turns the culture's FirstDayOfWeek into
            // a SelectedIndex.
            cboFirstDayWork.Items.Clear();
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Sunday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Monday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Tuesday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Wednesday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Thursday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Friday"));
            cboFirstDayWork.Items.Add(clsFuncs.PopulateMultilangual("DayOfWeek_Saturday"));
        }
        /// <summary>
        /// Calls the basic-settings page before the company page. On first startup both set
        /// cboCountry, so the company page's assignment is the one that remains.
        /// </summary>
        protected void LoadDefault()
        {
            LoadDefault_Initial();
            LoadDefault_Company();
        }
        /// <summary>
        /// Sets the basic page either from the operating system culture or from the stored
        /// settings. Any exception is swallowed and leaves the remaining controls as they were, and
        /// the Reset button reruns this method.
        /// </summary>
        protected void LoadDefault_Initial()
        {
            try
            {

                if (m_blnFirstStartup)
                {
                    // First Time Run the Software, load from Region Setting
                    string strCulture = CultureInfo.CurrentCulture.EnglishName;
                    // Takes the text between the first "(" and the last ")" of the culture's
                    // English name and upper-cases it. For example, "English (United States)"
                    // gives "UNITED STATES". If the name has no parentheses, the length becomes
                    // -1, Substring throws, and the catch skips the rest of the defaults.
                    string strNewCulture = strCulture.Substring(strCulture.IndexOf('(') + 1,
                                           strCulture.LastIndexOf(')') - strCulture.IndexOf('(') - 1).ToUpper().Trim();

                    // The region's display name is tried first as the country. The culture-derived
                    // name is used only when that did not select an item.
                    string strRegionDisplayName = RegionInfo.CurrentRegion.DisplayName.ToUpper().Trim();
                    cboCountry.Text = strRegionDisplayName;
                    cboCountry.SelectedItem = strRegionDisplayName;

                    if (cboCountry.SelectedItem == null || cboCountry.SelectedItem.ToString() == "")
                    {
                        cboCountry.Text = strNewCulture;
                        cboCountry.SelectedItem = strNewCulture;
                    }

                    DateTimeFormatInfo cultureDateInfo = CultureInfo.CurrentCulture.DateTimeFormat;
                    string shortDate = cultureDateInfo.ShortDatePattern;
                    string shortTime = cultureDateInfo.ShortTimePattern;

                    // Only the first letter of the short date pattern matters. "dd/MM/yyyy" gives
                    // DD/MM/YYYY, "M/d/yyyy" gives MM/DD/YYYY, and anything else, such as
                    // "yyyy-MM-dd", gives YYYY/MM/DD.
                    if (shortDate.ToUpper().StartsWith("D"))
                    {
                        cboDateFormat.Text = "DD/MM/YYYY";
                        cboDateFormat.SelectedItem = "DD/MM/YYYY";
                    }
                    else if (shortDate.ToUpper().StartsWith("M"))
                    {
                        cboDateFormat.Text = "MM/DD/YYYY";
                        cboDateFormat.SelectedItem = "MM/DD/YYYY";
                    }
                    else
                    {
                        cboDateFormat.Text = "YYYY/MM/DD";
                        cboDateFormat.SelectedItem = "YYYY/MM/DD";
                    }

                    // The comparison is ordinal and case-sensitive. A lowercase "h" pattern such
                    // as "h:mm tt" means 12-hour, while "HH:mm" and any other pattern fall to
                    // 24-hour.
                    if (shortTime.StartsWith("h", StringComparison.Ordinal))
                    {
                        cboTimeFormat.Text = "12HRS";
                        cboTimeFormat.SelectedItem = "12HRS";
                    }
                    else
                    {
                        cboTimeFormat.Text = "24HRS";
                        cboTimeFormat.SelectedItem = "24HRS";
                    }

                    // The first hour format and calendar type are used. The first working day is
                    // taken from the culture's FirstDayOfWeek, whose number is the index into the
                    // Sunday-to-Saturday list.
                    cboHourFormat.SelectedIndex = 0;
                    cboCalendarType.SelectedIndex = 0;
                    cboFirstDayWork.SelectedIndex = clsCommon.ToInt(cultureDateInfo.FirstDayOfWeek);
                }
                else
                {
                    // The first part of the stored value (the date pattern before " 24"),
                    // upper-cased, has to match a cboDateFormat item. The time format is read
                    // from the stored TimeFormat ("12 Hours" or "24 Hours").
                    string[] arrDateFormat = clsFuncs.GetSystemSettingsValue(clsFuncs.SysKeyName.DateFormat).Split(' ');
                    // The value is uppercased so that a stored lower-case pattern such as
                    // "dd/mm/yyyy" matches the "DD/MM/YYYY" item.
                    cboDateFormat.Text = arrDateFormat[0].ToUpper();
                    cboDateFormat.SelectedItem = arrDateFormat[0].ToUpper();

                    if (clsFuncs.GetEnum_TimeFormat(clsFuncs.GetSystemSettingsValue(clsConst.SystemSettingKey.TimeFormat)) == DateTimeFormat_TimeFormat.Hour12)
                    {
                        cboTimeFormat.Text = "12HRS";
                        cboTimeFormat.SelectedItem = "12HRS";
                    }
                    else
                    {
                        cboTimeFormat.Text = "24HRS";
                        cboTimeFormat.SelectedItem = "24HRS";
                    }

                    string strHourFormat = clsFuncs.GetSystemSettingsValue(clsFuncs.SysKeyName.HourFormat);
                    DateTimeFormat_HourFormat hourFormat = clsFuncs.GetEnum_HourFormat(strHourFormat);
                    // The stored text is turned into the enum and back into display text. The
                    // selection shows only if that text equals one of the cboHourFormat items.
                    cboHourFormat.SelectedItem = clsFuncs.GetEnumValue_HourFormat(hourFormat);

                    string strCalendarType = clsFuncs.GetSystemSettingsValue(clsFuncs.SysKeyName.CalendarTypeBetweenDate);
                    // The calendar type and first working day are stored as list indexes by
                    // SaveInitialValue, so they are read back here as SelectedIndex values.
                    cboCalendarType.SelectedIndex = clsCommon.ToInt(strCalendarType);

                    string strDayStartWork = clsFuncs.GetSystemSettingsValue(clsFuncs.SysKeyName.DayStartWork);
                    cboFirstDayWork.SelectedIndex = clsCommon.ToInt(strDayStartWork);
                }
            }
            catch { }
        }
        /// <summary>
        /// Clears the company and dealer fields on first startup, or fills them from the stored
        /// company record. It reads only row 0, so an empty table throws and the catch leaves the
        /// fields unchanged.
        /// </summary>
        protected void LoadDefault_Company()
        {
            try
            {
                if (m_blnFirstStartup)
                {
                    txtCompanyName.Text = string.Empty;
                    txtEmail.Text = string.Empty;
                    txtPhone.Text = string.Empty;
                    txtFax.Text = string.Empty;
                    txtAdd1.Text = string.Empty;
                    txtAdd2.Text = string.Empty;
                    txtCity.Text = string.Empty;
                    txtZip.Text = string.Empty;
                    txtState.Text = string.Empty;
                    txtContact.Text = string.Empty;
                    txtDName.Text = string.Empty;
                    txtDAdd.Text = string.Empty;
                    txtDState.Text = string.Empty;
                    txtDCity.Text = string.Empty;

                    // Also overrides whatever country LoadDefault_Initial just picked from the
                    // region, because this method runs after it.
                    cboCountry.SelectedItem = "MALAYSIA";
                    cboCountry.Text = "MALAYSIA";

                    cboTimezone.SelectedItem = "GMT+" + DateTime.Now.ToString("HH:00");
                }
                else
                {
                    using (DataTable dtCompany = clsFuncs.GetAllCompanyInfo())
                    {
                        txtCompanyName.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyName].ToString();
                        txtEmail.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyEmail].ToString();
                        txtPhone.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyTel].ToString();
                        txtFax.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyFax].ToString();
                        txtAdd1.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyAdd1].ToString();
                        txtAdd2.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyAdd2].ToString();
                        txtCity.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyCity].ToString();
                        txtZip.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyZipCode].ToString();
                        txtState.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyState].ToString();
                        txtContact.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyContact].ToString();
                        txtDName.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fDealerName].ToString();
                        txtDAdd.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fDealerAdd].ToString();
                        txtDState.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fDealerState].ToString();
                        txtDCity.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fDealerCity].ToString();

                        // A blank stored country falls back to "MALAYSIA". Otherwise the trimmed
                        // stored name has to match a cboCountry item to be selected.
                        if (string.IsNullOrEmpty(dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyCountry].ToString()))
                        {
                            cboCountry.SelectedItem = "MALAYSIA";
                            cboCountry.Text = "MALAYSIA";
                        }
                        else
                        {
                            cboCountry.Text = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyCountry].ToString().Trim();
                            cboCountry.SelectedItem = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyCountry].ToString().Trim();
                        }

                        // A stored timezone that is blank or only whitespace gets the same
                        // generated default as a first startup. Otherwise the trimmed text has to
                        // match an item from GetAllTimeZoneSelection.
                        if (string.IsNullOrWhiteSpace(dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyTimezone].ToString()))
                            cboTimezone.SelectedItem = "GMT+" + DateTime.Now.ToString("HH:00");
                        else
                            cboTimezone.SelectedItem = dtCompany.Rows[0][clsDatabase.TableCompanySetup.fCompanyTimezone].ToString().Trim();
                    }
                }
            }
            catch { }
        }
        #endregion
        #region "Method"
        /// <summary>
        /// Switches the language file before filling cboLanguage, then mirrors the whole window for
        /// right-to-left languages.
        /// </summary>
        protected void LoadLanguage(string languageCode)
        {
            clsFuncs.SetUsedLanguageFile(languageCode);
            MainWindow.objMainWindow.LoadLanguage(ref cboLanguage, languageCode);

            if (clsFuncs.IsRightToLeftLanguage(languageCode))
                FlowDirection = FlowDirection.RightToLeft;
            else
                FlowDirection = FlowDirection.LeftToRight;
        }
        /// <summary>
        /// Applies a language to the whole wizard. It stores the code in
        /// SystemSettings.LanguageCode and m_strLanguageCode, loads the language file, and rewrites
        /// every caption, tab header, button, label and tooltip. Exceptions are swallowed, so a
        /// missing control or a failed lookup stops the remaining captions from updating.
        /// </summary>
        protected void PopulateMultilangual(string languageCode, bool loadUserControl)
        {
            try
            {
                // For the IM software type, all headings and labels are set to white. This only
                // ever sets white and never sets the colours back.
                if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.IM)
                {
                    textBlock1.Foreground = new SolidColorBrush(Colors.White);
                    textBlock2.Foreground = new SolidColorBrush(Colors.White);
                    textBlock3.Foreground = new SolidColorBrush(Colors.White);
                    textBlock4.Foreground = new SolidColorBrush(Colors.White);
                    textBlock5.Foreground = new SolidColorBrush(Colors.White);
                    textBlock6.Foreground = new SolidColorBrush(Colors.White);
                    textBlock7.Foreground = new SolidColorBrush(Colors.White);
                    gbBasic.Foreground = new SolidColorBrush(Colors.White);
                    lblLanguage.Foreground = new SolidColorBrush(Colors.White);
                    lblDateFormat.Foreground = new SolidColorBrush(Colors.White);
                    lblTimeFormat.Foreground = new SolidColorBrush(Colors.White);
                    lblHourFormat.Foreground = new SolidColorBrush(Colors.White);
                    lblCalendarType.Foreground = new SolidColorBrush(Colors.White);
                    lblFirstDayOfWeek.Foreground = new SolidColorBrush(Colors.White);

                    gbCompany.Foreground = new SolidColorBrush(Colors.White);
                    lblCompanyName.Foreground = new SolidColorBrush(Colors.White);
                    lblAdd1.Foreground = new SolidColorBrush(Colors.White);
                    lblAdd2.Foreground = new SolidColorBrush(Colors.White);
                    lblCity.Foreground = new SolidColorBrush(Colors.White);
                    lblZip.Foreground = new SolidColorBrush(Colors.White);
                    lblState.Foreground = new SolidColorBrush(Colors.White);
                    lblCountry.Foreground = new SolidColorBrush(Colors.White);
                    lblContact.Foreground = new SolidColorBrush(Colors.White);
                    lblEmail.Foreground = new SolidColorBrush(Colors.White);
                    lblPhone.Foreground = new SolidColorBrush(Colors.White);
                    lblFax.Foreground = new SolidColorBrush(Colors.White);
                    lblTimezone.Foreground = new SolidColorBrush(Colors.White);

                    gbDealer.Foreground = new SolidColorBrush(Colors.White);
                    lblDName.Foreground = new SolidColorBrush(Colors.White);
                    lblDAdd.Foreground = new SolidColorBrush(Colors.White);
                    lblDCity.Foreground = new SolidColorBrush(Colors.White);
                    lblDState.Foreground = new SolidColorBrush(Colors.White);
                }

                // Written before LoadLanguage. cboLanguage_PopupClosed compares against this value
                // to skip reloading a language that is already active.
                SystemSettings.LanguageCode = languageCode;
                LoadLanguage(languageCode);

                m_strLanguageCode = languageCode;
                Title = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_Title);

                // All four tab headers share the "tabitem" style and a fixed size of 150 by 40 at
                // font size 14.
                Style stylelabel = FindResource("tabitem") as Style;
                tabItem1.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_BasicSetting), 150, 40, 14, stylelabel);
                tabItem2.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_CompanyInfo), 150, 40, 14, stylelabel);
                tabItem4.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual(languageCode, "SetupWizard_CreateFirstAdmin"), 150, 40, 14, stylelabel);
                tabItem5.Header = WindowHelper.CreateTabHeader(clsFuncs.PopulateMultilangual(languageCode, "SetupWizard_Department"), 150, 40, 14, stylelabel);

                m_strSelectedItem = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_SelectedItem);

                string strNext = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Next);
                string strBack = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Back);
                // The Back buttons on the pages share one caption, and so do the Next buttons.
                btnBack1.Content = strBack;
                btnBack3.Content = strBack;
                btnBack4.Content = strBack;

                btnNext.Content = strNext;
                btnNext1.Content = strNext;
                btnNext3.Content = strNext;

                btnContinue.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Continue);
                btnDone.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Done);
                btnResetInitial.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Reset);
                // The company Reset button copies the initial Reset caption instead of looking it
                // up again.
                btnResetCompany.Content = btnResetInitial.Content;
                btnResetDepartment.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Default);

                textBlock6.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_SetInitialValue);
                textBlock7.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_SetInitialValueDesc);
                textBlock8.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_SetInitalValue_ModifyLanguage);

                gbBasic.Header = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Group_Settings);
                lblLanguage.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Language);
                lblDateFormat.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_DateFormat);
                lblTimeFormat.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_TimeFormat);
                lblHourFormat.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_HourFormat);
                lblCalendarType.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_CalendarType);
                lblFirstDayOfWeek.Content = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_FirstDayOfWeek);

                // These tooltip lookups pass no language code. They run after LoadLanguage has
                // already switched the language file to the new code.
                tblCalendarTypeDesc.ToolTip = clsCommon.JoinStringWithEnter(
                                                clsFuncs.PopulateMultilangual(clsLanguage.SetupWizard_CalendarTypeDesc1),
                                                clsFuncs.PopulateMultilangual(clsLanguage.SetupWizard_CalendarTypeDesc2)
                                                );
                tblHourFormatDesc.ToolTip = clsCommon.JoinStringWithEnter(
                                                clsFuncs.PopulateMultilangual(clsLanguage.SetupWizard_HourFormatDesc1),
                                                clsFuncs.PopulateMultilangual(clsLanguage.SetupWizard_HourFormatDesc2),
                                                clsFuncs.PopulateMultilangual(clsLanguage.SetupWizard_HourFormatDesc3)
                                                );

                textBlock1.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_MainOffice);
                textBlock2.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_ReferToLetterHead);
                textBlock3.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_SetCompanyInformation);
                textBlock4.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_NoteCompanyDealer);
                textBlock5.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.SetupWizard_CompanyDealerDescription);

                gbCompany.Header = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Group_MainOffice);

                lblCompanyName.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_CompanyName);
                lblEmail.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Email);
                lblCountry.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Country);
                lblContact.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Contact);
                lblState.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_State);
                lblCity.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_City);
                lblZip.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Zip);
                lblAdd1.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Adress1);
                lblAdd2.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Adress2);
                lblPhone.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Phone);
                lblFax.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Fax);
                lblTimezone.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_Timezone);

                gbDealer.Header = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Group_Dealer);
                lblDName.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_DealerName);
                lblDState.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_DealerState);
                lblDCity.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_DealerCity);
                lblDAdd.Text = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Label_DealerAdd);

                // These translated Yes, No, Cancel and OK captions are stored on clsLanguage, not
                // on any control in this window.
                clsLanguage.YesNo_Yes = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.YesNo_TYes);
                clsLanguage.YesNo_No = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.YesNo_TNo);
                clsLanguage.Label_Cancel = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_Cancel);
                clsLanguage.Label_OK = clsFuncs.PopulateMultilangual(languageCode, clsLanguage.Button_OK);

                // When the user switches language, the embedded user page is translated as well.
                // The constructor's first pass skips it.
                if (loadUserControl)
                {
                    pnlWUser1.PopulateMultilangual(true);
                }

            }
            catch { }
        }
        /// <summary>
        /// Moves tabControl1 to m_intPageIndex. m_blnLoading is raised around the change so the
        /// SelectionChanged guard allows it. Page 3 reloads the department panel first. Any index
        /// outside 0 to 3 changes nothing.
        /// </summary>
        protected void ShowPage()
        {
            m_blnLoading = true;
            switch (m_intPageIndex)
            {
                case 0:     //initial
                    tabControl1.SelectedIndex = 0;
                    break;
                case 1:     //company info
                    tabControl1.SelectedIndex = 1;
                    break;
                case 2:     //user
                    tabControl1.SelectedIndex = 2;
                    break;
                case 3:     //department
                    pnlWDepartment1.LoadUI();
                    tabControl1.SelectedIndex = 3;
                    break;
            }
            m_blnLoading = false;
        }
        #endregion
        #region "Events"
        /// <summary>
        /// Saves the basic settings first. The page advances only if that save set
        /// m_blnInitSuccess, so a failed save stays on page 0 after showing its error.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            SaveInitialValue();

            if (m_blnInitSuccess)   //switch next page
            {
                m_intPageIndex = 1;
                ShowPage();
            }
        }
        /// <summary>
        /// The company page validates and saves first, and only a successful save moves on to the
        /// user page.
        /// </summary>
        private void btnNext1_Click(object sender, RoutedEventArgs e)
        {
            SaveCompanyInfo();

            if (m_blnCompanySuccess)    //switch next page
            {
                m_intPageIndex = 2;
                ShowPage();
            }
        }
        /// <summary>
        /// The user page has no save step of its own, so this moves straight to the department
        /// page.
        /// </summary>
        private void btnNext3_Click(object sender, RoutedEventArgs e)
        {
            m_intPageIndex = 3;
            ShowPage();
        }
        /// <summary>
        /// Stores the department users, opens the device wizard in continue mode (Continue shown,
        /// Done hidden, kept on top) and closes this window. Closing still runs Window_Closing,
        /// including its first-startup message.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            pnlWDepartment1.StoreDepartmentUser();

            wSetupWizardDevice wizard = new wSetupWizardDevice();
            wizard.btnContinue.Visibility = Visibility.Visible;
            wizard.btnDone.Visibility = Visibility.Collapsed;
            wizard.Show();
            wizard.Topmost = true;

            Close();
        }
        /// <summary>
        /// Same storage step as Continue, but it closes without opening the device wizard.
        /// </summary>
        private void btnDone_Click(object sender, RoutedEventArgs e)
        {
            pnlWDepartment1.StoreDepartmentUser();

            Close();
        }
        private void btnResetInitial_Click(object sender, RoutedEventArgs e)
        {
            LoadDefault_Initial();
        }
        private void btnResetCompany_Click(object sender, RoutedEventArgs e)
        {
            LoadDefault_Company();
        }
        /// <summary>
        /// Reads the language code from the first element of the selected item's object[] Tag and
        /// falls back to "EN" when nothing is selected. The window is retranslated only when the
        /// code differs from the active one, so reopening the list on the current language does
        /// nothing.
        /// </summary>
        private void cboLanguage_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            Cursor = Cursors.Wait;

            var selectedItem = cboLanguage.SelectedItem as DevExpress.Xpf.Editors.ComboBoxEditItem;
            var languageCode = (selectedItem != null) ? ((object[]) selectedItem.Tag)[0].ToString() : "EN";
           

            if (SystemSettings.LanguageCode != languageCode)
            {
                PopulateMultilangual(languageCode, true);
                LoadMultiLangualDropdown();
            }

            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Keeps the user from clicking between tabs. Any selection change that comes from
        /// tabControl1 itself, outside ShowPage, is reset to m_intPageIndex. Changes from controls
        /// inside the tabs bubble up with a different OriginalSource and are ignored.
        /// </summary>
        private void tabControl1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (e.OriginalSource == tabControl1)
                {
                    if (m_blnLoading)
                        return;

                    e.Handled = true;
                    tabControl1.SelectedIndex = m_intPageIndex;
                }
            }
            catch { }
        }
        /// <summary>
        /// Steps back one page from the tab that is currently shown. This is blocked while
        /// pnlWUser1 is adding a user, and leaving the department page first lets that panel quit
        /// its page.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (pnlWUser1.bIsAdding)
                    return;

                if (tabControl1.SelectedIndex == 3)
                    pnlWDepartment1.QuitPage();

                m_intPageIndex = tabControl1.SelectedIndex;
                m_intPageIndex = m_intPageIndex - 1;
                ShowPage();
            }
            catch { }
        }
        /// <summary>
        /// Blocks closing while a user is being added. On first startup, closing before both the
        /// basic and company saves have succeeded asks for confirmation, with No as the default.
        /// Yes records a cancel, and No keeps the window open. After both saves, it shows a device
        /// or machine reminder depending on the software type and records a completed setup.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if(pnlWUser1.bIsAdding)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                if (tabControl1.SelectedIndex == 3)
                    pnlWDepartment1.QuitPage();

                // When the wizard is not on first startup, every close that gets past the adding
                // check is treated as a completed setup.
                if (m_blnFirstStartup)  //Close the window only after User 'finish' the setup wizard
                {
                    if (m_blnInitSuccess == false || m_blnCompanySuccess == false)
                    {
                        if (MainWindow.ShowMessageBox(this, clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_CancelWizard)),
                                                            SystemSettings.SoftwareName, MessageBoxButton.YesNo,
                                                            MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            m_blnCancel = true;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.IM)
                            MainWindow.ShowMessageBox(this, clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_CancelWizardYouDevice)),
                                                            SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                            MessageBoxImage.Information, MessageBoxResult.OK);
                        else
                            MainWindow.ShowMessageBox(this, clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_CancelWizardYouMachine)),
                                                            SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                            MessageBoxImage.Information, MessageBoxResult.OK);
                        m_blnCancel = false;
                    }
                }
                else
                    m_blnCancel = false;
            }


        }
        #endregion
        #region "Validation"
        /// <summary>
        /// Converts the basic page into stored values. The date format becomes a single letter from
        /// GetDateFormat. "24HRS" becomes hour pattern "HH" with TimeFormat "0", and anything else
        /// becomes "h" with "1". The hour type is stored as its item text, while the calendar type
        /// and first working day are stored as indexes. Any failure shows the save-settings error.
        /// </summary>
        private void SaveInitialValue()
        {
            Cursor = Cursors.Wait;

            try
            {
                //save value to system table
                string strDateFormat = GetDateFormat();
                string strTimeFormat = string.Empty, strHourFormat = string.Empty;
                // The hour format chosen here is stored as the TimeFormat that LoadDefault_Initial
                // reads back. If nothing is selected, ToString throws and the catch shows the save
                // error.
                if (cboTimeFormat.SelectedItem.ToString() == "24HRS")
                {
                    strHourFormat = "HH";
                    strTimeFormat = "0";
                }
                else
                {
                    strHourFormat = "h";
                    strTimeFormat = "1";
                }

                string strHourType = cboHourFormat.SelectedItem.ToString();
                string strCalendarType = cboCalendarType.SelectedIndex.ToString();
                string strDayStartWork = cboFirstDayWork.SelectedIndex.ToString();

                // m_blnInitSuccess is set only on this path. A false return or an exception leaves
                // it unchanged, so after a failed save it keeps whatever value it already had.
                if (Function.UpdateSystemDateTimeFormat(strDateFormat, strTimeFormat, strHourFormat, strHourType, strCalendarType, strDayStartWork))
                {
                    Cursor = Cursors.Arrow;
                    m_blnInitSuccess = true;
                }
                else
                {
                    Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorSaveSetting),
                                                    SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                    MessageBoxImage.Asterisk);
                }
            }
            catch
            {
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorSaveSetting),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// Validates and then saves the company and dealer fields. The method returns early only on
        /// success. Validation failures, a false return from the update and exceptions all fall
        /// through to clear m_blnCompanySuccess.
        /// </summary>
        private void SaveCompanyInfo()
        {
            try
            {
                if (ErrorFreeCompany())
                {
                    Cursor = Cursors.Wait;


                    // Country and timezone are passed as their selected item text. With no
                    // selection, ToString throws and the catch shows the save error.
                    if (Function.UpdateCompanyInfo_FirstStartup(
                                        txtCompanyName.Text,
                                        txtAdd1.Text,
                                        txtAdd2.Text,
                                        txtCity.Text,
                                        txtZip.Text,
                                        txtState.Text,
                                        txtContact.Text,
                                        cboCountry.SelectedItem.ToString(),
                                        txtEmail.Text,
                                        txtPhone.Text,
                                        txtFax.Text,
                                        cboTimezone.SelectedItem.ToString(),
                                        txtDName.Text,
                                        txtDAdd.Text,
                                        txtDCity.Text,
                                        txtDState.Text))
                    {
                        // Only on first startup, and only when the saved country is exactly
                        // "MALAYSIA" after trimming, does a successful save also switch the
                        // default schedule to flexi.
                        if (m_blnFirstStartup &&
                            cboCountry.SelectedItem.ToString().Trim() == "MALAYSIA")
                        {
                            clsFuncs.SwitchDefaultScheduleToFlexi();
                        }

                        Cursor = Cursors.Arrow;
                        m_blnCompanySuccess = true;
                        return;
                    }
                    else
                    {
                        Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorSaveSetting),
                                                        SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                        MessageBoxImage.Asterisk);
                    }
                }
            }
            catch
            {
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorSaveSetting),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Asterisk);
            }

            m_blnCompanySuccess = false;
        }
        protected bool ErrorFreeCompany()
        {
            if (txtCompanyName.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorCompanyName),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtCompanyName.Focus();
                return false;
            }
            else if (txtAdd1.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorAdd1),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtAdd1.Focus();
                return false;
            }
            else if (txtCity.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorCity),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtCity.Focus();
                return false;
            }
            else if (txtZip.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorZip),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtZip.Focus();
                return false;
            }
            else if (txtState.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorState),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtState.Focus();
                return false;
            }
            else if (txtContact.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorContact),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtContact.Focus();
                return false;
            }
            else if (txtEmail.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorEmail),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtEmail.Focus();
                return false;
            }
            else if (txtPhone.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(m_strLanguageCode, clsLanguage.SetupWizard_ErrorPhone),
                                                SystemSettings.SoftwareName, MessageBoxButton.OK,
                                                MessageBoxImage.Warning);

                txtPhone.Focus();
                return false;
            }

            return true;
        }
        /// <summary>
        /// Maps the displayed pattern to the single-letter code that is stored, for example
        /// "MM/DD/YYYY" becomes "M". Text that matches no case is returned trimmed but otherwise
        /// unchanged. With no selection, the call throws into SaveInitialValue's catch.
        /// </summary>
        protected string GetDateFormat()
        {
            string strDateFormat = cboDateFormat.SelectedItem.ToString().Trim();
            switch (strDateFormat)
            {
                case "DD/MM/YYYY":
                    strDateFormat = "d";
                    break;

                case "MM/DD/YYYY":
                    strDateFormat = "M";
                    break;

                case "YYYY/MM/DD":
                    strDateFormat = "y";
                    break;
            }

            return strDateFormat;
        }
        #endregion

        /// <summary>
        /// True when the user confirmed cancelling a first-startup wizard, and also when
        /// Window_Closing never reached a decision, because the field starts as true.
        /// </summary>
        public bool CancelSetup => m_blnCancel;

        /// <summary>
        /// After the user confirms the default-shift-pattern message with OK, the department panel
        /// is reloaded through the same LoadUI call that ShowPage uses for page 3.
        /// </summary>
        private void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_DEFAULT_SHIFT_PATTERN"), SystemSettings.SoftwareName, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                pnlWDepartment1.LoadUI();
            }
        }
    }
}
