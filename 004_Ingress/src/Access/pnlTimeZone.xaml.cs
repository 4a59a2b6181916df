/*
 * Shows and edits one holiday time set: its name, its description and a single start/end window,
 * which appears both as two time editors and as the first two thumbs of a six-thumb slider.
 * ShowPanel or ShowPanelByDoubleClick picks the record ID and calls BindWidget, which loads the
 * name and description and then has ShowAllAccess load the stored time string. Edit, Cancel and
 * Apply flip EditButtonToggle and SystemSettings.IsEditState together. Apply saves changed text
 * through Update_AccessInformation and the times through InsertHolidayTimeZoneIntoTimeZone, then
 * reloads. The editor, slider and No Access handlers keep the two views in step, but only while
 * EditButtonToggle is true.
 */
using Ingress.Access;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.IngressLib;
using System.Data;
using TreeViewHelpers;


namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for pnlTimeZone.xaml
    /// </summary>

    public partial class pnlTimeZone : UserControl
    {
        /// <summary>
        /// ID of the time set being shown; it is passed as a string to every query and update, and
        /// it is reused when the panel reloads after Cancel or Apply.
        /// </summary>
        public int lstrTZID = 0;
        /// <summary>
        /// True while the panel is in edit mode. EnabledController(bool) follows this flag, and
        /// every change handler returns at once while it is false, so loading data into the
        /// controls is never treated as a user edit.
        /// </summary>
        private bool EditButtonToggle = false;
        /// <summary>
        /// Set on the first start-editor change event seen in edit mode and never cleared here, so
        /// only that one event is skipped for the life of the control.
        /// </summary>
        private bool IsEventFiredOnLoad = false;
        private bool _controlEditState = false;
        /// <summary>
        /// Either "new" (opened through ShowPanel) or "edit" (opened through
        /// ShowPanelByDoubleClick); Cancel and Apply use it to repeat the same kind of load.
        /// </summary>
        private string status = string.Empty;
        /// <summary>
        /// Name and description as loaded; ApplyChanged compares the trimmed text against these to
        /// decide which fields to update.
        /// </summary>
        public string sName_old = string.Empty;
        public string sDesc_old = string.Empty;
        /// <summary>
        /// Time string as read from the database; InsertHolidayTimeZoneIntoTimeZone writes only
        /// when the newly built string differs from it, and its first 8 characters go into the
        /// audit log.
        /// </summary>
        public string oldtimezone = string.Empty;
        /// <summary>
        /// Audit text holding the ID and name, built in BindWidget and passed to the update and
        /// access-log calls.
        /// </summary>
        private string loginInfo = string.Empty;
        /// <summary>
        /// Language the labels were last translated into; it starts empty, so the first BindWidget
        /// always translates them.
        /// </summary>
        private string previousLanguageCode = string.Empty;
        /// <summary>
        /// Start+end pair saved when No Access is ticked, so that unticking can put the previous
        /// window back.
        /// </summary>
        private string copiedTimeZone = string.Empty;
        private bool isNoAccessValueChanged = false;

        public pnlTimeZone()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills every label, header and button caption with text looked up by its English key for
        /// the current language.
        /// </summary>
        protected void PopulateMultilingual()
        {
            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Name");
            tblDesc.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Description");
            groupBox1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Information");
            groupBox2.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Settings");
            tblStart1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Start");
            tblEnd1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("End");
            tblTab1_NoAccess.Text = AppLib.lib.clsFuncs.PopulateMultilangual("No Access");
            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Edit");
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Apply");
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
            btnTransfer.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Transfer");
        }

        /// <summary>
        /// Opens the panel for the tree node that is selected in MainWindow; the node's Tag must be
        /// an object array whose first element is the ID.
        /// </summary>
        public void ShowPanel()
        {
            try
            {
                status = "new";
                // A Tag that is null or not an object[] throws here, and the catch below only logs
                // it, so the panel keeps whatever it showed before.
                lstrTZID = Convert.ToInt32((MainWindow.selectedNode.Tag as object[])[0]);

                BindWidget();
            }
            catch (Exception eee)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "ShowPanel()", eee.ToString());
            }
        }

        /// <summary>
        /// Opens the panel for an ID supplied by the caller instead of reading it from the selected
        /// tree node.
        /// </summary>
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                status = "edit";
                lstrTZID = id;
                BindWidget();
            }
            catch (Exception eee)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlTimeZone", "ShowPanel()", eee.ToString());
            }
        }

        /// <summary>
        /// Loads the record for lstrTZID into the panel; both ShowPanel variants call it, and it
        /// must run after lstrTZID is set.
        /// </summary>
        private void BindWidget()
        {
            try
            {
                // Re-translating only when the language has changed avoids redoing the lookups on
                // every load.
                if (previousLanguageCode != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    previousLanguageCode = SystemSettings.LanguageCode;
                }

                // Hides thumbs three to six and their progress borders, which leaves the slider as
                // a single start/end range for this panel.
                sixThumbSlider1._ThirdSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1._ForthSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1.progressBorder3.Visibility = Visibility.Hidden;
                sixThumbSlider1._FifthSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1._SixthSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1.progressBorder4.Visibility = Visibility.Hidden;
                
                // Edit and Transfer are enabled from the user's privileges on every load, so a
                // change of rights takes effect the next time the panel opens.
                btnEdit.IsEnabled = UserPrivilege.AccessLevel.EditHolidayTimeset;
                btnTransfer.IsEnabled = UserPrivilege.AccessLevel.TransferTimeset;

                // When no row comes back, the name, description and their old snapshots keep the
                // values from the previous load.
                using (DataTable dTable2 = AppLib.lib.clsSQL.Access_GetHolidayTimeZone(lstrTZID.ToString()))
                {
                    if (dTable2 != null)
                    {
                        if (dTable2.Rows.Count > 0)
                        {
                            txtName.Text = dTable2.Rows[0]["Description"].ToString();
                            sName_old = txtName.Text;

                            txtDesc.Text = dTable2.Rows[0]["Remarks"].ToString();
                            sDesc_old = txtDesc.Text;
                        }
                    }
                }

                // Built after the name is loaded, so the audit text carries the current name.
                loginInfo = String.Format("PermissionGroup['{0}'] Name['{1}']", lstrTZID, txtName.Text);

                ShowAllAccess();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "BindWidget()", ex.ToString());
            }
        }

        /// <summary>
        /// Reads the stored time string for lstrTZID and fills the start and end editors, the two
        /// slider thumbs and the No Access box from it.
        /// </summary>
        protected void ShowAllAccess()
        {
            string timezone = string.Empty;

            try
            {
                // Sets the editor masks to 12-hour or 24-hour display before the texts are
                // assigned, so the loaded times are shown in the configured format.
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    SunStartTime1.MaskType = MaskType.DateTimeAdvancingCaret;
                    SunStartTime1.Mask = "hh:mm tt";
                    SunStartTime1.DisplayFormatString = "hh:mm tt";

                    SunEndTime1.MaskType = MaskType.DateTimeAdvancingCaret;
                    SunEndTime1.Mask = "hh:mm tt";
                    SunEndTime1.DisplayFormatString = "hh:mm tt";
                }
                else
                {
                    SunStartTime1.MaskType = MaskType.DateTimeAdvancingCaret;
                    SunStartTime1.Mask = "HH:mm";
                    SunStartTime1.DisplayFormatString = "HH:mm";

                    SunEndTime1.MaskType = MaskType.DateTimeAdvancingCaret;
                    SunEndTime1.Mask = "HH:mm";
                    SunEndTime1.DisplayFormatString = "HH:mm";
                }

               
                // The first 4 characters of the string are the start and the next 4 are the end. A
                // string shorter than 8 characters throws, the error is logged, and the controls
                // keep their old values.
                using (DataTable DataTable = AppLib.lib.clsSQL.Access_GetTimeZone_ByTimeZoneID(lstrTZID.ToString()))
                {
                    if (DataTable != null)
                    {
                        if (DataTable.Rows.Count > 0)
                        {
                            timezone = DataTable.Rows[0]["TimeZone"].ToString();

                            // Convert_ProperTimeDisplay turns each 4-character part into display
                            // text, and Convert_ProperMinute then turns that text into the minute
                            // value the slider uses.
                            string starttime = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(0, 4));
                            string endtime = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(4, 4));

                            SunStartTime1.Text = starttime;
                            SunEndTime1.Text = endtime;
                            // Kept as the baseline; saving compares the rebuilt string with this
                            // value.
                            oldtimezone = timezone;

                            sixThumbSlider1.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(starttime);
                            sixThumbSlider1.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(endtime);

                            // A start and end that are both all zeros is read as No Access, so the
                            // box is ticked and the two thumbs are hidden rather than drawn at
                            // midnight.
                            if (timezone.Substring(0, 8) == "00000000")
                            {
                                chkTab1_NoAccess.IsChecked = true;

                                sixThumbSlider1._FirstSlider.Visibility = Visibility.Hidden;
                                sixThumbSlider1._SecondSlider.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
                                sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;

                                chkTab1_NoAccess.IsChecked = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "ShowAllAccess()", ex.ToString());
            }
        }

        /// <summary>
        /// Switches between view and edit mode, updating the control state, the local flag and the
        /// global SystemSettings.IsEditState together.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (EditButtonToggle)
            {
                EnabledController(false);
                EditButtonToggle = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                EditButtonToggle = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Leaves edit mode and then reloads from the database, which throws away unsaved changes,
        /// unless MainWindow reports a server configuration change.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (EditButtonToggle)
            {
                EnabledController(false);
                EditButtonToggle = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                EditButtonToggle = true;
                SystemSettings.IsEditState = true;
            }

            // Reloads the same way the panel was opened: "new" reads the ID again from the
            // selected node, and anything else reuses lstrTZID.
            if (MainWindow.IsServerConfigurationChange() == false)
            {
                if (status == "new")
                {
                    this.ShowPanel();
                }
                else
                {
                    this.ShowPanelByDoubleClick(lstrTZID);
                }
            }
        }

        /// <summary>
        /// Does nothing when MainWindow reports a server configuration change. If ApplyChanged
        /// returns false, the panel stays as it is, so the user can correct the input.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // ApplyChanged has already left edit mode by the time it returns true, so the
                // reload below does not trip the change handlers.
                if (ApplyChanged())
                {
                    if (status == "new")
                    {
                        this.ShowPanel();
                    }
                    else
                    {
                        this.ShowPanelByDoubleClick(lstrTZID);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "btnApply_Click()", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the modal transfer dialog for this time set, using its trimmed name and ID.
        /// </summary>
        private void btnTransfer_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                // Transfer is refused while editing, so the dialog never works on values that have
                // not been saved.
                if (EditButtonToggle)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Cannot transfer time set while in edit mode"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                winTransferSingleTimeSet winTransferSingleTimeSetDialog = new winTransferSingleTimeSet(txtName.Text.Trim(), lstrTZID);
                winTransferSingleTimeSetDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "btnTransfer_Click()", ex.ToString());
            }
        }

        /// <summary>
        /// Runs for the start-time editor. It reads the sender's text as a start time and moves the
        /// first thumb to match.
        /// </summary>
        private void txtName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            // The first change event that arrives in edit mode is taken as a load echo and
            // ignored; every later event is handled.
            if (!IsEventFiredOnLoad)
            {
                IsEventFiredOnLoad = true;
            }
            else
            {
                if (isNoAccessValueChanged)
                {
                    return;
                }

                // The sender must be a TextEdit; any other sender makes the cast give null, and
                // the next line then throws.
                TextEdit txtEdit = sender as TextEdit;

                String dt = txtEdit.Text.Trim();

                set_TimeZoneDisplayByStringTime(dt, true, false);
            }
        }

        /// <summary>
        /// Runs for the end-time editor. It moves the second thumb and checks whether the window
        /// has become the 23:59 to 00:00 No Access form.
        /// </summary>
        private void Edt_DateTimeTo_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            if (isNoAccessValueChanged)
            {
                return;
            }

            TextEdit txtEdit = sender as TextEdit;

            // Normalises the typed text and formats it with the app's time format, so it matches
            // the text that editors and slider produce; text that cannot be parsed throws here.
            String dt = ControlInvoker.Convert_CorrectTime(txtEdit.Text.Trim());
            dt = Convert.ToDateTime(dt).ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());

            // isFromSlider is false, so the second thumb is moved from the editor value, not the
            // other way round.
            set_TimeZoneDisplayByStringTime_WithNoAccess(sixThumbSlider1, dt, SunStartTime1, SunEndTime1, chkTab1_NoAccess, false);
        }


        /// <summary>
        /// First thumb moved: turns its minute value into hh:mm and sends it down the start-time
        /// path with isFromSlider true, which writes the start editor.
        /// </summary>
        private void sixThumbSlider1_FirstValueChanged(object sender, EventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            if (isNoAccessValueChanged)
            {
                return;
            }

            SixThumbSlider slider = sender as SixThumbSlider;

            // TimeSpan hh is the hours-of-day component, so for example 510 minutes gives "08:30"
            // and 1440 minutes would give "00:00".
            String dt = TimeSpan.FromMinutes(slider.FirstValue).ToString(@"hh\:mm");

            set_TimeZoneDisplayByStringTime(dt, true, true);
        }

        /// <summary>
        /// Second thumb moved: the same conversion, sent down the end-time path, which writes the
        /// end editor.
        /// </summary>
        private void sixThumbSlider1_SecondValueChanged(object sender, EventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            if (isNoAccessValueChanged)
            {
                return;
            }

            SixThumbSlider slider = sender as SixThumbSlider;

            String dt = TimeSpan.FromMinutes(slider.SecondValue).ToString(@"hh\:mm");

            set_TimeZoneDisplayByStringTime(dt, false, true);
        }

        /// <summary>
        /// Ticking No Access in edit mode saves the current window, sets both editors to midnight
        /// in the current format and hides both thumbs.
        /// </summary>
        private void chkTab1_NoAccess_Checked(object sender, RoutedEventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            string starttime = string.Empty;
            string endtime = string.Empty;

            try
            {
                if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                {
                    starttime = "12:00 AM";
                    endtime = "12:00 AM";
                }
                else
                {
                    starttime = "00:00";
                    endtime = "00:00";
                }

                // Saved in the same 4+4 layout that the Unchecked handler splits, so the window
                // can be restored later.
                copiedTimeZone = AppLib.lib.clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim()) + AppLib.lib.clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());

                // Midnight to midnight (0 to 0 minutes) passes the overlap check when saving,
                // because the difference is 0.
                SunStartTime1.Text = starttime;
                SunEndTime1.Text = endtime;

                sixThumbSlider1._FirstSlider.Visibility = Visibility.Hidden;
                sixThumbSlider1._SecondSlider.Visibility = Visibility.Hidden;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unticking No Access in edit mode restores the window saved when the box was ticked.
        /// </summary>
        private void chkTab1_NoAccess_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            string starttime = string.Empty;
            string endtime = string.Empty;

            try
            {
                // If the box was never ticked during this session, copiedTimeZone is empty,
                // Substring throws, and the empty catch leaves the editors at midnight.
                starttime = copiedTimeZone.Substring(0, 4);
                endtime = copiedTimeZone.Substring(4, 4);

                // Start is restored first, while the end is still at midnight, so
                // set_EditWithoutNoAccess also copies the start into the end; the next call then
                // overwrites the end with the saved value.
                set_TimeZoneDisplayByStringTime(AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(starttime), true, true);
                set_TimeZoneDisplayByStringTime(AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(endtime), false, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// In edit mode with the 12-hour format only, passes the key name and the editor to
        /// ControlInvoker for mask validation; 24-hour editors get no extra handling.
        /// </summary>
        private void TimeZoneRelatedTextEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!EditButtonToggle) //disable editings
            {
                return;
            }

            if (SystemSettings.TimeFormat != DateTimeFormat_TimeFormat.Hour12)
            {
                return;
            }

            ControlInvoker.SetTextEdit_MaskTimeFormat_Validation(e.Key.ToString(), sender);
        }

        /// <summary>
        /// Public toggle between view and edit mode that does the same as the Edit button, for
        /// callers outside this panel.
        /// </summary>
        public void EnabledController()
        {
            if (EditButtonToggle)
            {
                EnabledController(false);
                EditButtonToggle = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                EditButtonToggle = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Applies one editable state to the inputs and swaps the button sets: edit mode shows
        /// Apply and Cancel, and view mode shows Edit and Transfer.
        /// </summary>
        protected void EnabledController(bool isEnabled)
        {
            // The time editors and the slider stay enabled but stop taking mouse and Tab input,
            // while the name, description and check box are disabled outright.
            SunStartTime1.IsHitTestVisible = isEnabled;
            SunEndTime1.IsHitTestVisible = isEnabled;

            SunStartTime1.IsTabStop = isEnabled;
            SunEndTime1.IsTabStop = isEnabled;

            txtName.IsEnabled = isEnabled;
            txtDesc.IsEnabled = isEnabled;

            sixThumbSlider1.IsHitTestVisible = isEnabled;
            chkTab1_NoAccess.IsEnabled = isEnabled;

            if (isEnabled)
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
        }

        /// <summary>
        /// Validates and saves the panel, leaves edit mode and returns true; it returns false on an
        /// empty or duplicate name, or when an exception is logged.
        /// </summary>
        public bool ApplyChanged()
        {
            bool isChangeOccur = false;
            bool isChangeName = false;

            try
            {
                if (string.IsNullOrEmpty(txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter Name"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    // Name and description are compared after trimming, so adding only spaces to
                    // either field is not treated as a change.
                    if (sName_old != txtName.Text.Trim())
                    {
                        // A false result from IsDuplicate_IsTreeView is handled as a duplicate
                        // name, and nothing is saved.
                        if (!ControlInvoker.IsDuplicate_IsTreeView(MainWindow.selectedNode, txtName.Text.Trim()))
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Duplicate name not allowed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false; //must return false, to indicate that even it pass the checking still got error
                        }

                        // The bool returned by the name update decides whether the tree node is
                        // relabelled later; the result of the description update is not used.
                        isChangeName = AppLib.lib.clsFuncs.Update_AccessInformation(txtName.Text.Trim(), sName_old, "TimeZoneAccessInformation", "TimeZoneID", "Description", lstrTZID, "", loginInfo, "Name");
                    }

                    // The description is saved on its own, even when the name is unchanged.
                    if (sDesc_old != txtDesc.Text.Trim())
                    {
                        AppLib.lib.clsFuncs.Update_AccessInformation(txtDesc.Text.Trim(), sDesc_old, "TimeZoneAccessInformation", "TimeZoneID", "Remarks", lstrTZID, "", loginInfo, "Description");
                    }
                }

                // Runs after any name or description update. A false result, whether from the
                // overlap check or because nothing changed, only suppresses the alert below.
                isChangeOccur = InsertHolidayTimeZoneIntoTimeZone();

                // Apply is only visible in edit mode, so in normal use this branch switches the
                // panel back to view mode.
                if (EditButtonToggle)
                {
                    EnabledController(false);
                    EditButtonToggle = false;
                    SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    EditButtonToggle = true;
                    SystemSettings.IsEditState = true;
                }

                // The selected node is relabelled only when the name update reported success, so
                // the tree shows the saved name.
                if (isChangeName)
                {
                    TreeViewItem treeViewItemXAML = MainWindow.selectedNode;
                    treeViewItemXAML.Header = ControlInvoker.populateTreeViewMenu(txtName.Text.Trim(), "TimeZoneMenu", false, false);
                    // The ID stays at index 0, because ShowPanel reads the ID from there on the
                    // next "new" load.
                    treeViewItemXAML.Tag = new object[] { lstrTZID, txtName.Text.Trim(), 0, "TimeZone_Holiday" };
                }

                // The alert is raised only when the time string was actually written.
                if (isChangeOccur)
                {
                    MainWindow.ShowAlertControl();
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "ApplyChanged()", ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Builds the stored time string from the two editors and writes it, returning true only
        /// when the database update succeeds.
        /// </summary>
        public bool InsertHolidayTimeZoneIntoTimeZone()
        {
            string sTime = string.Empty, eTime = string.Empty, hTime = string.Empty;
            int minutes = 0;
            int stmin = 0;
            int etmin = 0;
            bool result = false;

            try
            {
                sTime = AppLib.lib.clsFuncs.Convert_ProperTimezone(SunStartTime1.DisplayText.Trim());
                eTime = AppLib.lib.clsFuncs.Convert_ProperTimezone(SunEndTime1.DisplayText.Trim());
                stmin = AppLib.lib.clsFuncs.Convert_ProperMinute(SunStartTime1.DisplayText.Trim());
                etmin = AppLib.lib.clsFuncs.Convert_ProperMinute(SunEndTime1.DisplayText.Trim());

                // Minutes from start to end, for example 08:00 (480) to 17:00 (1020) gives 540.
                minutes = (etmin - stmin);

                // A negative span means the end comes before the start and is rejected, for
                // example 17:00 to 08:00 gives -540. The one exception is -1439, which is start
                // 23:59 and end 00:00.
                if (minutes < 0)
                {
                    if (minutes != -(1 * 24 * 60 - 1))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Time zone cannot be overlapping with other time zone"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }

                // Repeats the same start+end pair seven times, so the first 8 characters are the
                // pair that ShowAllAccess reads and that the log records.
                hTime = sTime + eTime + sTime + eTime + sTime + eTime + sTime + eTime + sTime + eTime + sTime + eTime + sTime + eTime;

                // An unchanged string skips the database write and the logs, and the method
                // returns false.
                if (oldtimezone != hTime)
                {
                    if (AppLib.lib.clsSQL.Access_TimeZone_UpdateTimeZone(lstrTZID.ToString(), hTime))
                    {
                        result = true;
                        // Only the first 8 characters of the old and new strings are logged, since
                        // the later copies repeat them.
                        AppLib.lib.clsFuncs.WriteClientAccessLog("TimeZone", loginInfo, "Modified time set from", "to", oldtimezone.Substring(0, 8), hTime.Substring(0, 8));
                        AppLib.lib.clsFuncs.WriteUpdateSyncLog("TimeZone", false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, "InsertHolidayTimeZoneIntoTimeZone()", ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Routes a time to the start path (isForthSlider true) or to the end path. isFromSlider
        /// tells which control the value came from, so only the other one is written.
        /// </summary>
        private void set_TimeZoneDisplayByStringTime(string val, bool isForthSlider, bool isFromSlider)
        {
            // Empty text is ignored, so clearing an editor leaves the slider where it is.
            if (val == String.Empty)
            {
                return;
            }

            // These two conversions sit outside the try, so text that cannot be parsed throws to
            // the calling handler.
            val = ControlInvoker.Convert_CorrectTime(val);
            val = Convert.ToDateTime(val).ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());

            try
            {
                sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
                sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;

                // Both thumbs are made visible first, so editing a time after No Access shows the
                // range again.
                if (isForthSlider)
                {
                    set_EditWithoutNoAccess(sixThumbSlider1, val, SunStartTime1, SunEndTime1, chkTab1_NoAccess, isFromSlider);
                }
                else
                {
                    set_EditWithoutNoAccess2(sixThumbSlider1, val, SunStartTime1, SunEndTime1, chkTab1_NoAccess, isFromSlider);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Start-time path. A value from the slider goes into the start editor, and a value from
        /// the editor moves the first thumb.
        /// </summary>
        private void set_EditWithoutNoAccess(SixThumbSlider silder, string val, TextEdit txtEditStart, TextEdit txtEditEnd, CheckEdit chk, bool isFromSlider)
        {
            try
            {
                // Returning when the target already holds the value means an already shown value
                // is not written again.
                if (isFromSlider)
                {
                    if (txtEditStart.Text == val)
                    {
                        return;
                    }

                    txtEditStart.Text = val;
                }
                else
                {
                    if (silder.FirstValue == AppLib.lib.clsFuncs.Convert_ProperMinute(val))
                    {
                        return;
                    }

                    silder.FirstValue = AppLib.lib.clsFuncs.Convert_ProperMinute(val);
                }

                // For example, with the end at 12:00 AM, moving the start to 08:00 also sets the
                // end text and the second thumb to 08:00.
                if (AppLib.lib.clsFuncs.Convert_ProperMinute(txtEditEnd.Text) == 0) // Only set end time to the start time if end time is 0 i.e. 12:00 AM.
                {
                    txtEditEnd.Text = val;
                    silder.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(val);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// End-time path, which mirrors the start path but never touches the start time.
        /// </summary>
        private void set_EditWithoutNoAccess2(SixThumbSlider silder, string val, TextEdit txtEditStart, TextEdit txtEditEnd, CheckEdit chk, bool isFromSlider)
        {
            try
            {
                if (isFromSlider)
                {
                    if (txtEditStart.Text == val)
                    {
                        return;
                    }

                    txtEditEnd.Text = val;
                }
                else
                {
                    if (silder.SecondValue == AppLib.lib.clsFuncs.Convert_ProperMinute(val))
                    {
                        return;
                    }

                    silder.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(val);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// End-time path used by the end editor. After syncing the end, it ticks No Access when the
        /// window is exactly 23:59 to 00:00 and unticks it otherwise.
        /// </summary>
        private void set_TimeZoneDisplayByStringTime_WithNoAccess(SixThumbSlider silder, string val, TextEdit txtEditStart, TextEdit txtEditEnd, CheckEdit chk, bool isFromSlider)
        {
            try
            {
                if (isFromSlider)
                {
                    if (txtEditStart.Text == val)
                    {
                        return;
                    }

                    txtEditEnd.Text = val;
                }
                else
                {
                    if (silder.SecondValue == AppLib.lib.clsFuncs.Convert_ProperMinute(val))
                    {
                        return;
                    }

                    silder.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(val);
                }

                // The start text is normalised the same way as val, so the minute comparison below
                // uses matching formats.
                string starttime = ControlInvoker.Convert_CorrectTime(txtEditStart.Text.Trim());
                starttime = Convert.ToDateTime(starttime).ToString(AppLib.lib.clsFuncs.GetToStringTimeFormat());

                // 1439 is 23:59 and 0 is 00:00. This is the same pair that the overlap check in
                // InsertHolidayTimeZoneIntoTimeZone lets through.
                if (AppLib.lib.clsFuncs.Convert_ProperMinute(starttime) == ((1 * 24 * 60) - 1) && AppLib.lib.clsFuncs.Convert_ProperMinute(val) == 0)
                {
                    silder._FirstSlider.Visibility = Visibility.Hidden;
                    silder._SecondSlider.Visibility = Visibility.Hidden;
                    chk.IsChecked = true;
                }
                else
                {
                    silder.SecondValue = AppLib.lib.clsFuncs.Convert_ProperMinute(val);
                    chk.IsChecked = false;
                }
            }
            catch
            {

            }
        }
    }
}
