/*
 * Shows and edits one stored weekly timezone: its ID, name, description and a start and end time
 * for each of seven day rows. ShowPanel or ShowPanelByDoubleClick records the timezone id and how
 * the panel was opened, then Panel_ShowPanel loads the header row and
 * Panel_PopulateDateAndTimeInformation fills the fourteen masked time boxes from a packed WeekInfo
 * string. Edit mode is held in mboolEditFlag and mirrored to SystemSettings.IsEditState. Apply
 * runs ApplyChanged, which writes the name and description and then calls
 * InsertTimeZoneIntoTimeSet to validate and store the schedule. After a successful Apply, or after
 * Cancel, the panel reloads by the same route that opened it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using VideoOS.Platform;
using VideoOS.Platform.UI;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTZ.xaml
    /// </summary>
    public partial class pnlTZ : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Tag ID for Timezone
        /// </summary>
        public int lstrTZID;

        /// <summary>
        /// Old Name
        /// </summary>
        public string sName_old;

        /// <summary>
        /// Old Description
        /// </summary>
        public string sDesc_old;

        /// <summary>
        /// Old Timezone
        /// </summary>
        public string sTimezone_old;

        /// <summary>
        /// Flag to determine whether it is edit state for controls
        /// </summary>
        private bool mboolEditFlag;

        /// <summary>
        /// Flag to determine either the panel open by clicking on navigation or by double click
        /// </summary>
        private string status;

        /// <summary>
        /// Property to store any changes that are made
        /// </summary>
        private string strUserChangedProp;

        /// <summary>
        /// Store the current language chosen.
        /// </summary>
        private string strLangCode;

        /// <summary>
        /// Store the current first day of week format settings chosen.
        /// </summary>
        private string strFirstDayFormat;

        #endregion Private Variables

        /// <summary>
        /// Default construct of panel module
        /// </summary>
        public pnlTZ()
        {
            // Must run first, because it creates the XAML controls that every other member reads
            // or writes.
            InitializeComponent();

            // lstrTZID stays 0 until ShowPanel or ShowPanelByDoubleClick assigns the real timezone
            // id.
            lstrTZID = 0;
            sName_old = string.Empty;
            sDesc_old = string.Empty;
            sTimezone_old = string.Empty;
            mboolEditFlag = false;
            status = string.Empty;
            strUserChangedProp = string.Empty;
            // FirstDayOfWeek.ToString() returns an enum name and is never empty, so these empty
            // caches make the first Panel_ShowPanel call always run PopulateMultilingual.
            strLangCode = string.Empty;
            strFirstDayFormat = string.Empty;
        }

        /// <summary>
        /// Translate all the text in this panel
        /// </summary>
        public void PopulateMultilingual()
        {
            #region Common Fields
            // Each label is looked up by key through clsFuncs.PopulateMultilangual. Calling this
            // again after a language change overwrites the earlier text.
            groupBox1.Header = clsFuncs.PopulateMultilangual("TimezoneDetails");
            tblTimeZoneID.Text = clsFuncs.PopulateMultilangual("TimezoneID");
            tblName.Text = clsFuncs.PopulateMultilangual("Name");
            tblDesc.Text = clsFuncs.PopulateMultilangual("Description");
            tblStart1.Text = clsFuncs.PopulateMultilangual("StartTime");
            tblEnd1.Text = clsFuncs.PopulateMultilangual("EndTime");

            // The seven day-label keys come from a helper that is given the configured first day.
            // Element 0 goes to tblSun, so the row whose controls are named Sun is labelled with
            // sDayOfWeek[0], which is not always Sunday.
            string[] sDayOfWeek = clsFuncs.TimeZone_GetLanguageDayOfWeek(SystemSettings.FirstDayOfWeek);

            tblSun.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[0]);
            tblMon.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[1]);
            tblTue.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[2]);
            tblWed.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[3]);
            tblThu.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[4]);
            tblFri.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[5]);
            tblSat.Text = clsFuncs.PopulateMultilangual(sDayOfWeek[6]);

            // Every copy button gets the same caption. Which row a button copies from is fixed in
            // its click handler further down.
            btnCSun.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCMon.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCTue.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCWed.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCThur.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCFri.Content = clsFuncs.PopulateMultilangual("Copy");
            btnCSat.Content = clsFuncs.PopulateMultilangual("Copy");

            btnEdit.Content = clsFuncs.PopulateMultilangual("Edit");
            btnApply.Content = clsFuncs.PopulateMultilangual("Apply");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            btnTransfer.Content = clsFuncs.PopulateMultilangual("FieldTransfer");
            #endregion Common Fields
        }

        /// <summary>
        /// To Show Panel when user selected navigation to this panel. It will call other procedures to
        /// populate other information
        /// </summary>
        public void ShowPanel()
        {
            try
            {
                // status records how the panel was opened, so Apply and Cancel can reload it the
                // same way.
                status = "navigation";

                // The selected tree node's Tag must be an object[] holding the timezone id at
                // index 0. ApplyChanged rebuilds Tag with the id kept in that position. A bad cast
                // ends in the catch below, and the panel is not refreshed.
                lstrTZID = Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]);

                Panel_ShowPanel();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", "", ex.ToString());
            }
        }

        /// <summary>
        /// To show Panel when user wants to edit an existed item
        /// </summary>
        /// <param name="id">Parsing value to edit</param>
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                // This route does not read the tree node. The id passed in is used directly.
                status = "double_click";

                lstrTZID = id;

                Panel_ShowPanel();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanelByDoubleClick", "", ex.ToString());
            }
        }

        /// <summary>
        /// To call it in order to populate information to all controls
        /// </summary>
        private void Panel_ShowPanel()
        {
            try
            {
                #region Language and First Day of the Week

                // The labels are translated again only when the language or first-day setting has
                // changed since the last show. A change in first day also changes which day name
                // each row shows.
                if (strLangCode != SystemSettings.LanguageCode ||
                    strFirstDayFormat != SystemSettings.FirstDayOfWeek.ToString())
                {
                    PopulateMultilingual();

                    // These values are cached only after translation succeeds, so the next show
                    // skips PopulateMultilingual unless a setting changes.
                    strLangCode = SystemSettings.LanguageCode;
                    strFirstDayFormat = SystemSettings.FirstDayOfWeek.ToString();
                }

                #endregion Language and First Day of the Week

                // Edit and Transfer availability is read from the user's privileges on every show,
                // so a privilege change takes effect at the next reload.
                btnEdit.IsEnabled = UserPrivilege.AccessLevel.EditTimeset;
                btnTransfer.IsEnabled = UserPrivilege.AccessLevel.TransferTimeset;

                // If no header row comes back, the ID, name and description boxes and the old
                // values keep whatever they held before.
                using (DataTable dt = clsSQL.Access_GetTimeZone(lstrTZID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        txtTimeZoneID.Text = dt.Rows[0]["TZID"].ToString();
                        // An empty stored name is shown as a localized placeholder. sName_old
                        // receives the same text, so ApplyChanged sees no name change unless the
                        // user edits the box.
                        sName_old = txtName.Text = dt.Rows[0]["Name"].ToString() != string.Empty ? dt.Rows[0]["Name"].ToString() : clsFuncs.PopulateMultilangual("empty_name");
                        sDesc_old = txtDesc.Text = dt.Rows[0]["Description"].ToString();
                    }
                }

                // This string identifies the record in the update and access logs. It is built
                // from the displayed name before any edit, so later log entries name the record as
                // loaded.
                strUserChangedProp = string.Format("ID = {0}, Name = {1} ", lstrTZID, txtName.Text.Trim());
                
                //populate date and time information
                Panel_PopulateDateAndTimeInformation();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Panel_ShowPanel", "", ex.ToString());
            }
        }

        /// <summary>
        /// To populate information for date and time
        /// </summary>
        private void Panel_PopulateDateAndTimeInformation()
        {
            #region Time Format Setup

            // Every box is reset to an empty mask before loading. Without this, a timezone with no
            // schedule row would show the previous timezone's times. The mask text depends on
            // whether the 24-hour or 12-hour format is in use.
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
            {
                GeneralFunction.TimeZone_SetDefaultValue(SunStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(SunEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(MonStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(MonEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(TueStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(TueEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(WedStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(WedEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(ThurStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(ThurEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(FriStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(FriEndTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(SatStartTime1, "   :   ");
                GeneralFunction.TimeZone_SetDefaultValue(SatEndTime1, "   :   ");
            }
            else
            {
                GeneralFunction.TimeZone_SetDefaultValue(SunStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(SunEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(MonStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(MonEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(TueStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(TueEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(WedStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(WedEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(ThurStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(ThurEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(FriStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(FriEndTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(SatStartTime1, " __ :__ AM");
                GeneralFunction.TimeZone_SetDefaultValue(SatEndTime1, " __ :__ AM");
            }

            #endregion Time Format Setup

            //Get the first day of the week and arrange the day of the week
            int[] iArrangeDayOfWeek = clsFuncs.TimeZone_GetTimeZoneDayOfWeek(SystemSettings.FirstDayOfWeek);

            // Each WeekInfo string is read as fourteen 4-character slots, a start and an end for
            // each row, at offsets taken from iArrangeDayOfWeek. A string too short for an offset
            // throws ArgumentOutOfRangeException, which Panel_ShowPanel catches and logs.
            using (DataTable dt = clsSQL.Access_GetTimeZone_ByTZIndex(lstrTZID.ToString()))
            {
                // If more than one row is returned, each row overwrites the boxes, so the last
                // row's times and raw string are the ones kept.
                foreach (DataRow drDate in dt.Rows)
                {
                    string x = drDate["WeekInfo"].ToString();

                    // Convert_ProperTimeDisplay turns the stored slot into the text the masked box
                    // expects for the current time format.
                    SunStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[0], 4));
                    SunEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[1], 4));
                    MonStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[2], 4));
                    MonEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[3], 4));
                    TueStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[4], 4));
                    TueEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[5], 4));
                    WedStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[6], 4));
                    WedEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[7], 4));
                    ThurStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[8], 4));
                    ThurEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[9], 4));
                    FriStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[10], 4));
                    FriEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[11], 4));
                    SatStartTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[12], 4));
                    SatEndTime1.Text = clsFuncs.Convert_ProperTimeDisplay(x.Substring(iArrangeDayOfWeek[13], 4));

                    // The raw packed string is kept so InsertTimeZoneIntoTimeSet can skip the
                    // write when the rebuilt string is identical. If no rows are returned, it
                    // keeps its value from an earlier show.
                    sTimezone_old = x;
                }
            }
        }

        /// <summary>
        /// To make panel Controls to Enabled/Disabled
        /// </summary>
        public void EnabledController()
        {
            // This toggles edit mode: it flips the controls, the local flag and the
            // application-wide IsEditState together. edt_btnEdit_Click, edt_btnCancel_Click and
            // ApplyChanged repeat the same three steps, so any change here should be matched
            // there.
            if (mboolEditFlag)
            {
                Panel_TogglePanelControlState(false);

                mboolEditFlag = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                Panel_TogglePanelControlState(true);

                mboolEditFlag = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// To toggle panel controller
        /// </summary>
        /// <param name="mboolFlag"></param>
        private void Panel_TogglePanelControlState(bool mboolFlag)
        {
            // The copy buttons are enabled only in edit mode. Their handlers also check
            // mboolEditFlag, so a copy cannot happen outside edit mode even if a button is
            // enabled.
            btnCSun.IsEnabled = mboolFlag;
            btnCMon.IsEnabled = mboolFlag;
            btnCTue.IsEnabled = mboolFlag;
            btnCWed.IsEnabled = mboolFlag;
            btnCThur.IsEnabled = mboolFlag;
            btnCFri.IsEnabled = mboolFlag;
            btnCSat.IsEnabled = mboolFlag;

            // The time boxes are not disabled. Turning off hit testing and tab stops puts them
            // beyond the mouse and keyboard focus, so they keep their normal look while read-only.
            SunStartTime1.IsTabStop = SunStartTime1.IsHitTestVisible = mboolFlag;
            SunEndTime1.IsTabStop = SunEndTime1.IsHitTestVisible = mboolFlag;
            MonStartTime1.IsTabStop = MonStartTime1.IsHitTestVisible = mboolFlag;
            MonEndTime1.IsTabStop = MonEndTime1.IsHitTestVisible = mboolFlag;
            TueStartTime1.IsTabStop = TueStartTime1.IsHitTestVisible = mboolFlag;
            TueEndTime1.IsTabStop = TueEndTime1.IsHitTestVisible = mboolFlag;
            WedStartTime1.IsTabStop = WedStartTime1.IsHitTestVisible = mboolFlag;
            WedEndTime1.IsTabStop = WedEndTime1.IsHitTestVisible = mboolFlag;
            ThurStartTime1.IsTabStop = ThurStartTime1.IsHitTestVisible = mboolFlag;
            ThurEndTime1.IsTabStop = ThurEndTime1.IsHitTestVisible = mboolFlag;
            FriStartTime1.IsTabStop = FriStartTime1.IsHitTestVisible = mboolFlag;
            FriEndTime1.IsTabStop = FriEndTime1.IsHitTestVisible = mboolFlag;
            SatStartTime1.IsTabStop = SatStartTime1.IsHitTestVisible = mboolFlag;
            SatEndTime1.IsTabStop = SatEndTime1.IsHitTestVisible = mboolFlag;

            txtName.IsEnabled = mboolFlag;
            txtDesc.IsEnabled = mboolFlag;

            #region Manage Visibility of Transfer, Edit, Apply and Cancel Buttons

            // Hidden keeps the layout space, so Apply and Cancel appear where Transfer and Edit
            // were and the panel does not reflow.
            if (mboolFlag)
            {
                btnTransfer.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Hidden;

                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                btnTransfer.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Visible;

                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
            }

            #endregion Manage Visibility of Transfer, Edit, Apply and Cancel Buttons
        }

        #region Action Bar Related

        /// <summary>
        /// Apply the changes
        /// </summary>
        public bool ApplyChanged()
        {
            // isChanged is set only by InsertTimeZoneIntoTimeSet, through its ref parameter. A
            // name-only or description-only change therefore never turns it true.
            bool isChanged = false;
            bool isNameChanged = false;

            try
            {
                // A blank or whitespace-only name is rejected before any database write takes
                // place.
                if (string.IsNullOrEmpty(txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Name_cant_be_empty"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);

                    isChanged = false;
                    return isChanged;
                }

                #region Compare and Check for Duplicated Name

                // The duplicate check runs only when the trimmed name differs from the loaded one,
                // so saving an unchanged name never clashes with itself.
                if (sName_old != txtName.Text.Trim())
                {
                    // Here a false result from IsNameExist, checked against the selected tree
                    // node, is what triggers the same-name message and stops the save.
                    if (!GeneralFunction.IsNameExist(MainWindow.selectedNode, txtName.Text.Trim()))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Item_with_same_name_already_exist"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);

                        isChanged = false;
                        return isChanged;
                    }

                    // The update's result is kept so that the tree label below is changed only
                    // when the name write reports success.
                    isNameChanged = clsSQL.Access_UpdateTimeZone(lstrTZID.ToString(), "NAME", sName_old, txtName.Text.Trim(), strUserChangedProp, "UPDATE");
                }

                #endregion Compare and Check for Duplicated Name

                #region Compare for Description

                if (sDesc_old != txtDesc.Text.Trim())
                {
                    // The description update's result is not captured, so it affects neither the
                    // return value nor the alert.
                    clsSQL.Access_UpdateTimeZone(lstrTZID.ToString(), "DESCRIPTION", sDesc_old, txtDesc.Text.Trim(), strUserChangedProp, "UPDATE");
                }

                #endregion Compare for Description

                // This runs after the name and description writes. If any day's end time fails its
                // check, it returns false and this method falls through to return false, leaving
                // the panel in edit mode.
                if (InsertTimeZoneIntoTimeSet(ref isChanged))
                {
                    #region Panel State

                    // Apply is visible only in edit mode, so this flip normally takes the panel
                    // back to view mode.
                    if (mboolEditFlag)
                    {
                        Panel_TogglePanelControlState(false);

                        mboolEditFlag = false;
                        SystemSettings.IsEditState = false;
                    }
                    else
                    {
                        Panel_TogglePanelControlState(true);

                        mboolEditFlag = true;
                        SystemSettings.IsEditState = true;
                    }

                    #endregion Panel State

                    #region Change Tree Item Name

                    // The tree header becomes "ID - Name". The Tag keeps the id at index 0,
                    // because ShowPanel reads it from there after a navigation reload.
                    if (isNameChanged)
                    {
                        //Change the tree view name
                        MainWindow.selectedNode.Header = GeneralFunction.GetHeaderContent(txtTimeZoneID.Text.Trim() + " - " + txtName.Text.Trim(), MyResources.TimesetIcon_Image_Path, false, false);
                        MainWindow.selectedNode.Tag = new object[] { lstrTZID, txtName.Text.Trim(), 0, "Timezone" };
                    }

                    #endregion Change Tree Item Name

                    #region Display Success Message Box

                    // The success alert appears only when the weekly schedule string was written,
                    // not for a name or description change alone.
                    if (isChanged)
                    {
                        MainWindow.ShowAlertControl();
                    }

                    #endregion Display Success Message Box

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the label "EditChanged", not under this method's name.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "EditChanged", "", ex.ToString());
            }

            // This is reached when the name is blank, when the name clashes, when the schedule is
            // rejected, or when an exception was caught.
            return false;
        }

        /// <summary>
        /// Insert Timezone into TimeSet when user click apply
        /// </summary>
        /// <param name="isChangeSuccess">flag to determine whether alert is display</param>
        /// <returns></returns>
        public bool InsertTimeZoneIntoTimeSet(ref bool isChangeSuccess)
        {
            #region Variables

            string first_sun = string.Empty; string second_sun = string.Empty;
            string first_mon = string.Empty; string second_mon = string.Empty;
            string first_tue = string.Empty; string second_tue = string.Empty;
            string first_wed = string.Empty; string second_wed = string.Empty;
            string first_thu = string.Empty; string second_thu = string.Empty;
            string first_fri = string.Empty; string second_fri = string.Empty;
            string first_sat = string.Empty; string second_sat = string.Empty;
            int iFirst_Sun = 0; int iSecond_Sun = 0;
            int iFirst_Mon = 0; int iSecond_Mon = 0;
            int iFirst_Tue = 0; int iSecond_Tue = 0;
            int iFirst_Wed = 0; int iSecond_Wed = 0;
            int iFirst_Thu = 0; int iSecond_Thu = 0;
            int iFirst_Fri = 0; int iSecond_Fri = 0;
            int iFirst_Sat = 0; int iSecond_Sat = 0;

            #endregion Variables

            #region Sunday
            // Every day row repeats the same steps on the box's displayed text:
            // Convert_ProperTimezone gives the stored form, and Convert_ProperMinute gives a
            // minute count used only for the range check.
            first_sun = clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim());
            second_sun = clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());   

            iFirst_Sun = clsFuncs.Convert_ProperMinute(SunStartTime1.DisplayText.Trim());
            iSecond_Sun = clsFuncs.Convert_ProperMinute(SunEndTime1.DisplayText.Trim());
            // An end time earlier than the start is refused, except for a difference of exactly
            // -1439. Start 540 with end 480 gives -60, which is rejected. Start 1439 with end 0
            // gives -1439, which is accepted, and equal times give 0, also accepted. The first
            // failing row returns at once, so later rows go unchecked and nothing is written.
            if (iSecond_Sun - iFirst_Sun < 0 && (iSecond_Sun - iFirst_Sun) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;            
            }
            #endregion Sunday

            #region Monday
            first_mon = clsFuncs.Convert_ProperTimezone(MonStartTime1.DisplayText.Trim());
            second_mon = clsFuncs.Convert_ProperTimezone(MonEndTime1.DisplayText.Trim());

            iFirst_Mon = clsFuncs.Convert_ProperMinute(MonStartTime1.DisplayText.Trim());
            iSecond_Mon = clsFuncs.Convert_ProperMinute(MonEndTime1.DisplayText.Trim());
            if (iSecond_Mon - iFirst_Mon < 0 && (iSecond_Mon - iFirst_Mon) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Monday

            #region Tuesday
            first_tue = clsFuncs.Convert_ProperTimezone(TueStartTime1.DisplayText.Trim());
            second_tue = clsFuncs.Convert_ProperTimezone(TueEndTime1.DisplayText.Trim());

            iFirst_Tue = clsFuncs.Convert_ProperMinute(TueStartTime1.DisplayText.Trim());
            iSecond_Tue = clsFuncs.Convert_ProperMinute(TueEndTime1.DisplayText.Trim());
            if (iSecond_Tue - iFirst_Tue < 0 && (iSecond_Tue - iFirst_Tue) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Tuesday

            #region Wednesday
            first_wed = clsFuncs.Convert_ProperTimezone(WedStartTime1.DisplayText.Trim());
            second_wed = clsFuncs.Convert_ProperTimezone(WedEndTime1.DisplayText.Trim());

            iFirst_Wed = clsFuncs.Convert_ProperMinute(WedStartTime1.DisplayText.Trim());
            iSecond_Wed = clsFuncs.Convert_ProperMinute(WedEndTime1.DisplayText.Trim());
            if (iSecond_Wed - iFirst_Wed < 0 && (iSecond_Wed - iFirst_Wed) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Wednesday

            #region Thursday
            first_thu = clsFuncs.Convert_ProperTimezone(ThurStartTime1.DisplayText.Trim());
            second_thu = clsFuncs.Convert_ProperTimezone(ThurEndTime1.DisplayText.Trim());

            iFirst_Thu = clsFuncs.Convert_ProperMinute(ThurStartTime1.DisplayText.Trim());
            iSecond_Thu = clsFuncs.Convert_ProperMinute(ThurEndTime1.DisplayText.Trim());
            if (iSecond_Thu - iFirst_Thu < 0 && (iSecond_Thu - iFirst_Thu) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Thursday

            #region Friday
            first_fri = clsFuncs.Convert_ProperTimezone(FriStartTime1.DisplayText.Trim());
            second_fri = clsFuncs.Convert_ProperTimezone(FriEndTime1.DisplayText.Trim());

            iFirst_Fri = clsFuncs.Convert_ProperMinute(FriStartTime1.DisplayText.Trim());
            iSecond_Fri = clsFuncs.Convert_ProperMinute(FriEndTime1.DisplayText.Trim());
            if (iSecond_Fri - iFirst_Fri < 0 && (iSecond_Fri - iFirst_Fri) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Friday

            #region Saturday
            first_sat = clsFuncs.Convert_ProperTimezone(SatStartTime1.DisplayText.Trim());
            second_sat = clsFuncs.Convert_ProperTimezone(SatEndTime1.DisplayText.Trim());

            iFirst_Sat = clsFuncs.Convert_ProperMinute(SatStartTime1.DisplayText.Trim());
            iSecond_Sat = clsFuncs.Convert_ProperMinute(SatEndTime1.DisplayText.Trim());
            if (iSecond_Sat - iFirst_Sat < 0 && (iSecond_Sat - iFirst_Sat) != 0 - 1439)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("end_time_smaller"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            #endregion Saturday

            /* 
             * Assign the value according to a proper day of week time sequence
             */            
            string strTimeZone = string.Empty;

            // The row strings are joined into the packed storage order. Since the rows are
            // labelled from the configured first day, the starting row depends on it. All seven
            // DayOfWeek values have a case, so strTimeZone is always assigned.
            switch (SystemSettings.FirstDayOfWeek)
            {
                case System.DayOfWeek.Sunday:

                    // With Sunday first, the rows are joined in control order, Sun through Sat.
                    strTimeZone = first_sun + second_sun + first_mon + second_mon + first_tue + second_tue +
                    first_wed + second_wed + first_thu + second_thu + first_fri + second_fri + first_sat + second_sat;
                    break;

                case System.DayOfWeek.Monday:

                    // With Monday first, the string starts with the row whose controls are named
                    // Sat, then continues through the Sun-to-Fri rows. Each later case rotates the
                    // start one row back in the same way.
                    strTimeZone = first_sat + second_sat + first_sun + second_sun + first_mon + second_mon +
                    first_tue + second_tue + first_wed + second_wed + first_thu + second_thu + first_fri + second_fri;
                    break;

                case System.DayOfWeek.Tuesday:

                    strTimeZone = first_fri + second_fri + first_sat + second_sat + first_sun + second_sun +
                    first_mon + second_mon + first_tue + second_tue + first_wed + second_wed + first_thu + second_thu;
                    break;

                case System.DayOfWeek.Wednesday:

                    strTimeZone = first_thu + second_thu + first_fri + second_fri + first_sat + second_sat +
                    first_sun + second_sun + first_mon + second_mon + first_tue + second_tue + first_wed + second_wed;
                    break;

                case System.DayOfWeek.Thursday:

                    strTimeZone = first_wed + second_wed + first_thu + second_thu + first_fri + second_fri +
                   first_sat + second_sat + first_sun + second_sun + first_mon + second_mon + first_tue + second_tue;
                    break;

                case System.DayOfWeek.Friday:

                    strTimeZone = first_tue + second_tue + first_wed + second_wed + first_thu + second_thu +
                   first_fri + second_fri + first_sat + second_sat + first_sun + second_sun + first_mon + second_mon;
                    break;

                case System.DayOfWeek.Saturday:

                    strTimeZone = first_mon + second_mon + first_tue + second_tue + first_wed + second_wed +
                   first_thu + second_thu + first_fri + second_fri + first_sat + second_sat + first_sun + second_sun;
                    break;
            }           

            // The database is written only when the rebuilt string differs from the raw string
            // loaded last. An unchanged schedule therefore leaves isChangeSuccess as the caller
            // passed it.
            if (sTimezone_old != strTimeZone)
            {
                // The write's result decides whether the change is marked as successful and
                // whether the old and new strings are written to the access log.
                if (clsSQL.Access_TimeZone_UpdateTimeZone_ByTZIndex(lstrTZID.ToString(), strTimeZone))
                {
                    isChangeSuccess = true;

                    clsFuncs.WriteClientAccessLog("Timezone", strUserChangedProp, "UPDATE", "WeeklyTimeZone", sTimezone_old, strTimeZone);
                }
            }

            // A sync entry for the timezone table is written whenever the flag is true. Because
            // the flag is passed by ref, a true value from the caller would trigger this too.
            // ApplyChanged always passes false.
            if (isChangeSuccess) clsFuncs.WriteUpdateSyncLog("timezone_table", false, false);

            // This returns true once every row passes validation, whether or not the write
            // happened or succeeded. Only the ref flag reports that.
            return true;
        }

        /// <summary>
        /// To toggle panel control (This button can be edit or cancel button)
        /// </summary>
        private void edt_btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The Edit button uses the same three-step toggle as EnabledController, so it enters
            // or leaves edit mode without touching the database.
            if (mboolEditFlag)
            {
                Panel_TogglePanelControlState(false);

                mboolEditFlag = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                Panel_TogglePanelControlState(true);

                mboolEditFlag = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// To apply the changes
        /// </summary>
        private void edt_btnApply_Click(object sender, RoutedEventArgs e)
        {
            // When the server configuration check reports true, nothing is saved, and the panel
            // stays in edit mode.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                if (ApplyChanged())
                {
                    // After a successful save the panel is reloaded by its original route. The
                    // navigation route re-reads the tree node Tag, which ApplyChanged may just
                    // have replaced.
                    if (status == "navigation")
                    {
                        ShowPanel();
                    }
                    else
                    {
                        ShowPanelByDoubleClick(lstrTZID);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "edt_btnApply_Click", "", ex.ToString());
            }
        }
        
        /// <summary>
        /// Cancel the changes
        /// </summary>
        private void edt_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            #region Panel State

            // Edit mode is toggled before the server configuration check. If that check returns
            // early, the panel leaves edit mode without reloading, and the unsaved values stay in
            // the boxes.
            if (mboolEditFlag)
            {
                Panel_TogglePanelControlState(false);

                mboolEditFlag = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                Panel_TogglePanelControlState(true);

                mboolEditFlag = true;
                SystemSettings.IsEditState = true;
            }

            #endregion Panel State

            if (MainWindow.IsServerConfigurationChange()) return;

            // Reloading from the database throws away any unsaved edits in the boxes.
            if (status == "navigation")
            {
                ShowPanel();
            }
            else
            {
                ShowPanelByDoubleClick(lstrTZID);
            }
        }

        #endregion Action Bar Related

        /// <summary>
        /// To restrict user only able to type number into the text box
        /// </summary>
        private void AppTime_PreviewTextInput(object sender, KeyEventArgs e)
        {
            //Restrict user to access when H24 mode is on.
            if (SystemSettings.TimeFormat != DateTimeFormat_TimeFormat.Hour24) return;

            // Key filtering applies only in 24-hour mode. In 12-hour mode the method returns
            // first, and no key check runs.
            GeneralFunction.TimeZone_CheckInput(e.Key.ToString(), sender);
        }

        /// <summary>
        /// To copy Saturday time zone to Sunday time zone
        /// </summary>
        private void btnSun_Click(object sender, RoutedEventArgs e)
        {
            // Each copy handler does nothing outside edit mode. On an exception it quietly leaves
            // the target row as it is, or only half copied.
            if (!mboolEditFlag) return;

            try
            {
                // The Sun-named row copies from the Sat-named row, wrapping from the last row to
                // the first. Every other row copies from the row just before it.
                // TimeZone_UpdateTimeZone shapes the copied text for the target box.
                SunStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(SatStartTime1.Text.Trim());
                SunEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(SatEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Sunday time zone to Monday time zone
        /// </summary>
        private void btnMon_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Mon-named row copies from the Sun-named row.
                MonStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(SunStartTime1.Text.Trim());
                MonEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(SunEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Monday time zone to Tuesday time zone
        /// </summary>
        private void btnTue_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Tue-named row copies from the Mon-named row.
                TueStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(MonStartTime1.Text.Trim());
                TueEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(MonEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Tuesday time zone to Wednesday time zone
        /// </summary>
        private void WedUpdTZ_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Wed-named row copies from the Tue-named row.
                WedStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(TueStartTime1.Text.Trim());
                WedEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(TueEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Wednesday time zone to Thursday time zone
        /// </summary>
        private void ThurUpdTZ_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Thur-named row copies from the Wed-named row.
                ThurStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(WedStartTime1.Text.Trim());
                ThurEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(WedEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Thursday time zone to Friday time zone
        /// </summary>
        private void FriUpdTZ_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Fri-named row copies from the Thur-named row.
                FriStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(ThurStartTime1.Text.Trim());
                FriEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(ThurEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To copy Friday time zone to Saturday time zone
        /// </summary>
        private void SatUpdTZ_Click(object sender, RoutedEventArgs e)
        {
            if (!mboolEditFlag) return;

            try
            {
                // The Sat-named row copies from the Fri-named row.
                SatStartTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(FriStartTime1.Text.Trim());
                SatEndTime1.Text = GeneralFunction.TimeZone_UpdateTimeZone(FriEndTime1.Text.Trim());
            }
            catch { }
        }

        /// <summary>
        /// To transfer time set into others device
        /// </summary>
        private void Action_btnTransfer_Click(object sender, RoutedEventArgs e)
        {
            // When the server configuration check reports true, the transfer dialog is not opened.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // Transfer is refused while in edit mode. Because of this, the dialog never works
                // on unsaved edits still in the boxes.
                if (mboolEditFlag)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please_save_your_changes_before_you_proceed_to_transfer"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The dialog receives the displayed name and the timezone id. ShowDialog blocks
                // until it closes, and this panel is not refreshed afterwards.
                winTransferSingleTimeSet wTransfer = new winTransferSingleTimeSet(txtName.Text.Trim(), lstrTZID);
                wTransfer.ShowDialog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Action_btnTransfer_Click", "", ex.ToString());
            }
        }
    }
}
