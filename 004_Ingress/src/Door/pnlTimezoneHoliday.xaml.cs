/*
 * Shows the selected tree node's three daily time ranges, name and description in a WPF user
 * control, and lets the user edit them. LoadUI rebuilds the labels when the system language code
 * changes, then LoadDefault reads one row for the node into _dtTimezone, fills the text boxes and
 * splits the stored value into six time editors. Edit, Cancel and Apply switch between view and
 * edit state through EnableControl. Apply runs StoreTimezoneDetails, which validates the ranges,
 * packs them into one string and writes the name, description and ranges in turn. The update
 * methods read the row that LoadDefault stored, so a load must come first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlTimezoneHoliday.xaml
    /// </summary>
    public partial class pnlTimezoneHoliday : UserControl
    {
        /// <summary>
        /// Row source for the current node, set by LoadDefault and read again by UpdateTimezoneInfo
        /// and UpdateTimezone to compare old values with the edited ones; null until the first
        /// load.
        /// </summary>
        private System.Data.DataTable _dtTimezone;

        /// <summary>
        /// Language code the labels were last built for; LoadUI compares it with the current system
        /// code so labels are rebuilt only when the code differs.
        /// </summary>
        private string _systemLanguage;

        /// <summary>
        /// Starts with no loaded data and no remembered language before the XAML controls are
        /// created.
        /// </summary>
        public pnlTimezoneHoliday()
        {
            IngressSupport.UnitTest();

            _dtTimezone = null;
            _systemLanguage = "";

            InitializeComponent();

        }

        /// <summary>
        /// Sets every group box header, label and button caption from the shared language class or
        /// from multilingual resources; LoadUI calls it only when the language code has changed.
        /// </summary>
        private void LoadLanguage()
        {
            gbBasicInformation.Header = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769544));
            lblName.Content = AppLib.lib.clsLanguage.Label_Name;
            lblDescription.Content = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769580));

            gbDetails.Header = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769606));
            lblStart1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769624));
            lblEnd1.Text = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769646));
            lblFirst.Text = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769664));
            lblSecond.Text = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769690));
            lblThird.Text = AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(769720));

            btnApply.Content = AppLib.lib.clsLanguage.Label_Apply;
            btnEdit.Content = AppLib.lib.clsLanguage.Label_Edit;
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;
        }

        /// <summary>
        /// Entry point for showing the panel. Any exception from building labels or loading data
        /// disables both group boxes and is written to the error log instead of reaching the
        /// caller.
        /// </summary>
        public void LoadUI()
        {
            try
            {
                if (_systemLanguage != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    // The code is remembered only after LoadLanguage returns, so a failure there
                    // leaves it unchanged and the next LoadUI tries again.
                    LoadLanguage();
                    _systemLanguage = AppLib.IngressLib.SystemSettings.LanguageCode;
                }
                LoadDefault();
            }
            catch (Exception ex)
            {
                gbBasicInformation.IsEnabled = false;
                gbDetails.IsEnabled = false;
                AppLib.lib.clsFuncs.WriteErrorLog(IngressSupport.ParseIMULanguageResource(769748), IngressSupport.ParseIMULanguageResource(769760), IngressSupport.ParseIMULanguageResource(769816), ex.Message);
            }
        }

        /// <summary>
        /// Reloads the node's data from the store and always returns the panel to view mode when a
        /// row exists; Cancel and Apply also call it to throw away or refresh edited values.
        /// </summary>
        protected void LoadDefault()
        {
            // The selected node ID from the main window picks which record is fetched.
            _dtTimezone = AppLib.lib.clsFuncs.GetPermenantDoorOpenTimezoneDetails(MainWindow.selectedNodeID.ToString());
            // Only the first row is used; with no rows both group boxes are disabled and the
            // fields keep whatever they showed before.
            if (_dtTimezone.Rows.Count > 0)
            {
                gbBasicInformation.IsEnabled = true;
                gbDetails.IsEnabled = true;
                txtName.Text = _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(769902)].ToString();
                txtDesc.Text = _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(769914)].ToString();
                // The third column holds all six times packed in one string, which DisplayTimezone
                // splits apart.
                DisplayTimezone(_dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(769940)].ToString());
                EnableControl(false);
            }
            else
            {
                gbBasicInformation.IsEnabled = false;
                gbDetails.IsEnabled = false;
            }
            // Edit permission is applied whether or not a row was found.
            btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.EditPermenantDoorOpenCloseHolidayTimezone;
        }

        /// <summary>
        /// Applies a 24-hour or 12-hour mask to each of the six editors, then fills them from fixed
        /// 4-character slices of the packed string: characters 0-3 and 4-7 are the first start and
        /// end, 8-15 the second pair, 16-23 the third. A string shorter than 24 characters makes
        /// Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private void DisplayTimezone(string timezone)
        {
            // Any format other than Hour24 takes the 12-hour branch.
            if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                SetTimeMask(FirstStartTime1, IngressSupport.ParseIMULanguageResource(769960));
                SetTimeMask(FirstEndTime1, IngressSupport.ParseIMULanguageResource(769980));

                SetTimeMask(SecStartTime1, IngressSupport.ParseIMULanguageResource(770000));
                SetTimeMask(SecEndTime1, IngressSupport.ParseIMULanguageResource(770020));

                SetTimeMask(ThirdStartTime1, IngressSupport.ParseIMULanguageResource(770040));
                SetTimeMask(ThirdEndTime1, IngressSupport.ParseIMULanguageResource(770060));
            }
            else // TimeFormat_12Hours
            {
                SetTimeMask(FirstStartTime1, IngressSupport.ParseIMULanguageResource(770080));
                SetTimeMask(FirstEndTime1, IngressSupport.ParseIMULanguageResource(770094));

                SetTimeMask(SecStartTime1, IngressSupport.ParseIMULanguageResource(770108));
                SetTimeMask(SecEndTime1, IngressSupport.ParseIMULanguageResource(770122));

                SetTimeMask(ThirdStartTime1, IngressSupport.ParseIMULanguageResource(770136));
                SetTimeMask(ThirdEndTime1, IngressSupport.ParseIMULanguageResource(770150));
            }

            // The slice order here must match the concatenation order in StoreTimezoneDetails so a
            // saved value reads back into the same editors.
            FirstStartTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(0, 4));
            FirstEndTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(4, 4));

            SecStartTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(8, 4));
            SecEndTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(12, 4));

            ThirdStartTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(16, 4));
            ThirdEndTime1.Text = AppLib.lib.clsFuncs.Convert_ProperTimeDisplay(timezone.Substring(20, 4));
        }

        /// <summary>
        /// Mask and display format get the same pattern so the text looks the same while editing
        /// and while viewing; the advancing-caret mask type moves the caret to the next part as
        /// each part is typed.
        /// </summary>
        private void SetTimeMask(DevExpress.Xpf.Editors.TextEdit txt, string format)
        {
            txt.MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret;
            txt.Mask = format;
            txt.DisplayFormatString = format;
        }

        /// <summary>
        /// Switches between view and edit state. It also writes the shared IsEditState setting, so
        /// other code reading that flag sees this panel's state.
        /// </summary>
        protected void EnableControl(Boolean isEnabled)
        {
            AppLib.IngressLib.SystemSettings.IsEditState = isEnabled;
            // The time editors stay enabled but stop taking mouse input and tab focus in view
            // mode, while the name and description boxes are disabled outright.
            FirstStartTime1.IsHitTestVisible = isEnabled;
            FirstEndTime1.IsHitTestVisible = isEnabled;
            SecStartTime1.IsHitTestVisible = isEnabled;
            SecEndTime1.IsHitTestVisible = isEnabled;
            ThirdStartTime1.IsHitTestVisible = isEnabled;
            ThirdEndTime1.IsHitTestVisible = isEnabled;

            FirstStartTime1.IsTabStop = isEnabled;
            FirstEndTime1.IsTabStop = isEnabled;
            SecStartTime1.IsTabStop = isEnabled;
            SecEndTime1.IsTabStop = isEnabled;
            ThirdStartTime1.IsTabStop = isEnabled;
            ThirdEndTime1.IsTabStop = isEnabled;

            txtName.IsEnabled = isEnabled;
            txtDesc.IsEnabled = isEnabled;

            // In edit mode only Apply and Cancel are shown; in view mode only Edit. Hidden keeps
            // the buttons' layout space.
            if (isEnabled)
            {
                btnEdit.Visibility = System.Windows.Visibility.Hidden;
                btnApply.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnEdit.Visibility = System.Windows.Visibility.Visible;
                btnApply.Visibility = System.Windows.Visibility.Hidden;
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// All three button handlers return at once when the main window reports a server
        /// configuration change.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            this.EnableControl(true); // Enable control (Editable State)
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            this.EnableControl(false); // Disable control (View Mode)
            // Reloading after leaving edit state discards anything typed since Edit was pressed.
            this.LoadDefault(); // Reload default item
        }

        /// <summary>
        /// On success the reload puts the panel back in view mode; on failure it stays in edit mode
        /// with the user's input kept.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (this.StoreTimezoneDetails())
            {
                LoadDefault();
            }
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first problem with a message: blank name,
        /// duplicate name among tree nodes, each range running backwards, then ranges out of order.
        /// Only when every check passes are the values packed and written. Returns true only if
        /// both update steps succeed; any exception is logged, reported as a failed update and
        /// returned as false.
        /// </summary>
        public bool StoreTimezoneDetails()
        {
            try
            {
                // The blank test uses the raw text, while the duplicate test uses the trimmed
                // text.
                if (txtName.Text == "")
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.TreeNode_BlankName, MessageBoxImage.Exclamation);
                    txtName.Focus();
                    return false;
                }
                else if (ControlHelper.IsDuplicateName(MainWindow.selectedNode, txtName.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.TreeNode_DuplicateName, MessageBoxImage.Exclamation);
                    txtName.Focus();
                    return false;
                }

                string timezone = string.Empty;
                
                // Each editor's display text is converted twice: once to the string form that gets
                // stored and once to an integer used for ordering checks.
                string start1 = AppLib.lib.clsFuncs.Convert_ProperTimezone(FirstStartTime1.DisplayText.Trim());
                string end1 = AppLib.lib.clsFuncs.Convert_ProperTimezone(FirstEndTime1.DisplayText.Trim());

                int m_start1 = AppLib.lib.clsFuncs.Convert_ProperMinute(FirstStartTime1.DisplayText.Trim());
                int m_end1 = AppLib.lib.clsFuncs.Convert_ProperMinute(FirstEndTime1.DisplayText.Trim());
                // A negative difference means the end is before the start and is rejected, with
                // one exception: if the converted values were start 1439 and end 0, the result is
                // exactly -1439 and passes.
                int result1 = m_end1 - m_start1;
                if (result1 < 0 && result1 != -1439)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770164)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                string start2 = AppLib.lib.clsFuncs.Convert_ProperTimezone(SecStartTime1.DisplayText.Trim());
                string end2 = AppLib.lib.clsFuncs.Convert_ProperTimezone(SecEndTime1.DisplayText.Trim());

                int m_start2 = AppLib.lib.clsFuncs.Convert_ProperMinute(SecStartTime1.DisplayText.Trim());
                int m_end2 = AppLib.lib.clsFuncs.Convert_ProperMinute(SecEndTime1.DisplayText.Trim());
                int result2 = m_end2 - m_start2;
                if (result2 < 0 && result2 != -1439)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770200)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                string start3 = AppLib.lib.clsFuncs.Convert_ProperTimezone(ThirdStartTime1.DisplayText.Trim());
                string end3 = AppLib.lib.clsFuncs.Convert_ProperTimezone(ThirdEndTime1.DisplayText.Trim());

                int m_start3 = AppLib.lib.clsFuncs.Convert_ProperMinute(ThirdStartTime1.DisplayText.Trim());
                int m_end3 = AppLib.lib.clsFuncs.Convert_ProperMinute(ThirdEndTime1.DisplayText.Trim());
                int result3 = m_end3 - m_start3;
                if (result3 < 0 && result3 != -1439)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770236)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

                // The ordering check for the second range runs only when its packed start and end
                // differ from a fixed resource value; otherwise the second range is not compared
                // with the first.
                if (start2 + end2 != IngressSupport.ParseIMULanguageResource(770272))
                {
                    // The second range may not start before the first range ends; equal values are
                    // allowed, e.g. first end 600 and second start 600 pass.
                    if (m_start2 < m_end1)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770292)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                }

                // The third range is checked against both earlier ends under the same condition,
                // so it must start at or after the first end and at or after the second end.
                if (start3 + end3 != IngressSupport.ParseIMULanguageResource(770334))
                {
                    if (m_start3 < m_end1)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770354)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }

                    if (m_start3 < m_end2)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(IngressSupport.ParseIMULanguageResource(770396)), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                }
                
                // Six converted pieces are joined as start1, end1, start2, end2, start3, end3, the
                // layout DisplayTimezone expects when slicing.
                timezone = start1 + end1 + start2 + end2 + start3 + end3;
                // The wait cursor is shown before the writes and reset to the arrow on every exit
                // path below, including the catch.
                ShowWaitCursor();
                // Name and description are written first; because of the short-circuit, the time
                // ranges are written only if that step returned true.
                if (this.UpdateTimezoneInfo() && this.UpdateTimezone(timezone))
                {
                    ShowArrowCursor();
                    return true;
                }

                ShowArrowCursor();
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                return false;
            }
            catch (Exception ex)
            {
                ShowArrowCursor();
                AppLib.lib.clsFuncs.WriteErrorLog(IngressSupport.ParseIMULanguageResource(770438), IngressSupport.ParseIMULanguageResource(770466), IngressSupport.ParseIMULanguageResource(770538), ex.Message);
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, MessageBoxImage.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Writes the name and then the description, each only when its trimmed text differs from
        /// the loaded row. A failed write returns false at once, so a description change is not
        /// attempted after a failed name change; a name already written stays written.
        /// </summary>
        protected bool UpdateTimezoneInfo()
        {
            string intUnitIndex = MainWindow.selectedNodeID.ToString();
            // Both old values come from the row loaded by LoadDefault, so this needs that row to
            // exist.
            string oldName = _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(770632)].ToString();
            string oldDesc = _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(770644)].ToString();

            if (!oldName.Equals(txtName.Text.Trim()))
            {
                // After a successful rename the tree node's stored name is updated, an audit entry
                // records old and new names, and the node's header and tag are rebuilt.
                if (AppLib.lib.clsFuncs.UpdatePermenantDoorOpenTimezoneName(intUnitIndex, txtName.Text))
                {
                    ((object[])MainWindow.selectedNode.Tag)[1] = txtName.Text.Trim(); // Store Tag's Item 2 simultaneously
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Unit.ToString(), IngressSupport.ParseIMULanguageResource(770670), intUnitIndex, oldName, IngressSupport.ParseIMULanguageResource(770708), oldName, txtName.Text.Trim(), IngressSupport.ParseIMULanguageResource(770720));
                    ReloadSelectedItem();
                }
                else
                {
                    return false;
                }
            }

            if (!oldDesc.Equals(txtDesc.Text.Trim()))
            {
                // The description goes through the general settings update with a field key,
                // unlike the name, which has its own update call.
                if (AppLib.lib.clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(intUnitIndex, IngressSupport.ParseIMULanguageResource(770740), txtDesc.Text))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Unit.ToString(), IngressSupport.ParseIMULanguageResource(770766), intUnitIndex, oldName, IngressSupport.ParseIMULanguageResource(770804), oldDesc, txtDesc.Text.Trim(), IngressSupport.ParseIMULanguageResource(770830));
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares the packed string with the stored one and writes only on a difference; an
        /// unchanged value returns true without touching the store.
        /// </summary>
        protected bool UpdateTimezone(string timezone)
        {
            // Writing, the audit entry, the sync log and the alert happen only when the packed
            // string differs from the stored one. This method returns false when the settings
            // update reports failure, so that failure reaches the caller.
            if (_dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(770850)].ToString() != timezone)
            {
                String intUnitIndex = MainWindow.selectedNodeID.ToString();
                String oldname = _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(770870)].ToString();
                if (AppLib.lib.clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(intUnitIndex, IngressSupport.ParseIMULanguageResource(770882), timezone))
                {
                    // The audit entry logs the stored packed string as the old value and the new
                    // packed string as the new value.
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Unit.ToString(), IngressSupport.ParseIMULanguageResource(770902), intUnitIndex, oldname, IngressSupport.ParseIMULanguageResource(770940), _dtTimezone.Rows[0][IngressSupport.ParseIMULanguageResource(770960)].ToString(), timezone, IngressSupport.ParseIMULanguageResource(770980));
                    // After a successful write a sync log entry is recorded and the main window's
                    // alert control is shown.
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(IngressSupport.ParseIMULanguageResource(771000), false, false);
                    MainWindow.ShowAlertControl();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the arrow cursor and pumps pending UI messages through the main window so the
        /// change can appear while the UI thread is still busy.
        /// </summary>
        protected void ShowArrowCursor()
        {
            this.Cursor = Cursors.Arrow;
            MainWindow.DoEvents();
        }

        /// <summary>
        /// Same as ShowArrowCursor but with the wait cursor, used just before the blocking writes.
        /// </summary>
        protected void ShowWaitCursor()
        {
            this.Cursor = Cursors.Wait;
            MainWindow.DoEvents();
        }

        /// <summary>
        /// Rebuilds the selected tree node's header and replaces its tag with a new four-element
        /// array whose first two items are the node ID and trimmed name. Any exception here is
        /// swallowed, so a failed refresh does not undo or fail the rename.
        /// </summary>
        protected void ReloadSelectedItem()
        {
            try
            {
                // Works on whatever node the main window has selected at this moment.
                TreeViewItem trvMenu = MainWindow.selectedNode;
                trvMenu.Header = ControlHelper.CreateTreeViewHeader(IngressSupport.ParseIMULanguageResource(771064), txtName.Text.Trim());
                trvMenu.Tag = new object[] { MainWindow.selectedNodeID.ToString(), txtName.Text.Trim(), IngressSupport.ParseIMULanguageResource(771178), IngressSupport.ParseIMULanguageResource(771184) };
            }
            catch
            { }
        }
    }
}
