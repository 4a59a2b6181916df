/*
 * Settings panel code-behind for the watermark image, day-type colour pickers, tab switching and
 * edit/save/cancel buttons; handlers mostly delegate to LoadUI, StoreSettingInfo,
 * ShowControlEditState and the shared SystemSettings values. The five day-type colour combos share
 * the int*ColorIndex fields: RefreshDayTypeColors reads every selection into them,
 * LoadDropdownDayTypeColor rebuilds each list from the other four indices, and the selections are
 * then written back. The isRefreshingColors flag brackets that rebuild so the colour-change
 * handlers return while it runs. Most handlers swallow exceptions, so a failure leaves the screen
 * as it was with no message.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.lib;
using Ingress.Resources;

namespace Ingress.systemsetting
{
    public partial class pnlSettingsVer2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns false only when fetching the image throws; a null image still returns true and
        /// leaves the current Source in place.
        /// </summary>
        protected bool DownloadWatermarkImageFromServer()
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage logo = TreeViewHelpers.ControlInvoker.GetWatermarkImage();
                if (logo != null)
                {
                    this.imgWatermark.Source = logo;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a file-dialog filter of "All Image Files|" plus every encoder's extensions joined
        /// by ";", then one "|description (extensions)|extensions" pair per encoder, ending with
        /// "|All Files (*.*)|*.*". For example, a single BMP encoder with extensions
        /// "*.BMP;*.DIB;*.RLE" gives "All Image Files|*.BMP;*.DIB;*.RLE|BMP
        /// (*.BMP;*.DIB;*.RLE)|*.BMP;*.DIB;*.RLE|All Files (*.*)|*.*".
        /// </summary>
        protected string GetImageFilter()
        {
            System.Text.StringBuilder strExtension = new System.Text.StringBuilder();
            string delimeter = "";
            ImageCodecInfo[] list = ImageCodecInfo.GetImageEncoders();
            Dictionary<string, string> columns = new Dictionary<string, string>();
            foreach (ImageCodecInfo codec in list)
            {
                // The delimiter starts empty and becomes ";" after the first codec, so no
                // separator comes before the first extension list.
                strExtension.Append(delimeter);
                strExtension.Append(codec.FilenameExtension);
                delimeter = ";";
                columns.Add(string.Format("{0} ({1})", codec.FormatDescription, codec.FilenameExtension), codec.FilenameExtension);
            }
            System.Text.StringBuilder strFilter = new System.Text.StringBuilder();
            if (strExtension.Length > 0)
            {
                strFilter.AppendFormat("{0}|{1}", "All Image Files", strExtension.ToString());
            }
            columns.Add("All Files (*.*)", "*.*");
            foreach (KeyValuePair<string, string> keyvalue in columns)
            {
                strFilter.AppendFormat("|{0}|{1}", keyvalue.Key, keyvalue.Value);
            }
            return strFilter.ToString();
        }

        /// <summary>
        /// Accepts a chosen image only if its size is under the configured limit; on success it
        /// stores the path in strWatermarkFileName and shows it in txtWatermark, and any exception
        /// is swallowed.
        /// </summary>
        private void btnBrowseWatermark_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.Filter = "Image Files (JPG,PNG,JPEG,BMP,GIF)|*.JPG;*.PNG;*.JPEG;*.BMP;*.GIF";
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;

                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (System.IO.File.Exists(fileDialog.FileName) == true)
                    {
                        long length = new System.IO.FileInfo(fileDialog.FileName).Length;
                        // Size is in whole kilobytes by integer division and must be strictly
                        // below FileSize: with FileSize 500, a 511,999-byte file gives 499 and is
                        // accepted, while 512,000 bytes gives 500 and is rejected.
                        if ((length / 1024) < AppLib.IngressLib.SystemSettings.FileSize)
                        {
                            strWatermarkFileName = fileDialog.FileName;
                            this.txtWatermark.Text = strWatermarkFileName;
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ShowStringMessage_AddItemName_NoBorder(
                                clsFuncs.PopulateMultilangual(AppLib.IngressLib.SystemSettings.LanguageCode, "MSG_SUPPORT_FILE_SIZE_IS"), AppLib.IngressLib.SystemSettings.FileSize.ToString()),
                                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                        }
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_IMAGE_PATH_NOT_FOUND"),
                            AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Showing the image also fetches it from the server, while hiding it only collapses the
        /// control; a null imgWatermark means nothing is done.
        /// </summary>
        protected void ShowWatermark(bool status)
        {
            try
            {
                if (this.imgWatermark != null)
                {
                    if (status)
                    {
                        this.imgWatermark.Visibility = Visibility.Visible;
                        this.DownloadWatermarkImageFromServer();
                    }
                    else
                    {
                        this.imgWatermark.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch
            {
            }
        }

        private void chkWatermark_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The wait cursor covers the server fetch; ShowWatermark swallows its own exceptions,
            // so the arrow cursor is always restored.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            this.ShowWatermark(true);
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void chkWatermark_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ShowWatermark(false);
        }

        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ShowControlEditState(true);
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancel reloads the stored settings into the UI, discarding any unsaved edits.
            this.LoadUI();
        }

        private void btnSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The UI and status bar are refreshed only after a successful store; on failure the
            // edited values stay on screen.
            if (this.StoreSettingInfo())
            {
                this.LoadUI();
                //Update status bar item
                MainWindow.UpdateStatusBarItemDetails();
            }
        }

        private void btnResetAccess_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string msg = string.Empty;
            try
            {
                msg = clsFuncs.PopulateMultilangual("MSG_ARE_YOU_SURE_YOU_WANT_TO_RESET_ACCESS_LEVEL");
                // Only a Yes answer resets the access levels and then opens the device sync dialog
                // modally; exceptions from either are swallowed.
                if (MainWindow.ShowMessageBox(msg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    clsSQL.Access_ResetAccessLevel();
                    wSyncDeviceSettings objSyncDevice = new wSyncDeviceSettings(false);
                    objSyncDevice.ShowDialog();
                }
            }
            catch 
            {
            }
        }

        private void btnReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Reset();
        }

        private void btnScheSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {   
           wScheduleSettings sched = new wScheduleSettings();
           sched.ShowDialog();      
        }

        /// <summary>
        /// Both branches disable chkDisableOffline, so checking Offline disables it whatever the
        /// edit state.
        /// </summary>
        private void chkOffline_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (AppLib.IngressLib.SystemSettings.IsEditState)
                {
                    this.chkDisableOffline.IsEnabled = false;
                }
                else
                {
                    this.chkDisableOffline.IsEnabled = false;
                }
            }
            catch
            {
            }
        }

        private void chkOffline_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Unchecking Offline re-enables chkDisableOffline only while the panel is in edit
                // state.
                this.chkDisableOffline.IsEnabled = AppLib.IngressLib.SystemSettings.IsEditState;
            }
            catch
            {
            }
        }

        private void btnBrowseTimingPath_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Ingress.Resources.FolderSelectDialog dialog = new Ingress.Resources.FolderSelectDialog();
                // IntPtr.Zero is passed as the owner window handle, and txtTimingPath is changed
                // only when the dialog returns true.
                if (dialog.ShowDialog(IntPtr.Zero))
                {
                    txtTimingPath.Text = dialog.FileName;
                }
            }
            catch
            {
            }
        }

        private void tabUC_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // When the server configuration has changed, this returns before anything else, so
            // iSelTabIndex and the cursor are not updated either.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            try
            {
                if (AppLib.IngressLib.SystemSettings.IsEditState && this.tabUC.SelectedIndex != this.iSelTabIndex)
                {
                    // LoadUI runs after a No answer or a successful save, so choosing No discards
                    // the edits. A failed save goes back to the tab being edited (iSelTabIndex,
                    // the tab StoreSettingInfo stores), which keeps its edits on screen for Apply.
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("MSG_DO_YOU_WANT_SAVE_THE_SYSTEM_SETTING"),
                        AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes
                        || this.StoreSettingInfo())
                    {
                        this.LoadUI();
                    }
                    else
                    {
                        // Changing SelectedIndex here raises this handler again; iSelTabIndex
                        // still equals that tab, so the nested call skips the prompt. Example:
                        // editing tab 1, the user picks tab 3, answers Yes, the save fails, and
                        // the selection returns to tab 1 without a second prompt.
                        this.tabUC.SelectedIndex = this.iSelTabIndex;
                    }
                }

                // Skips the button while the field is null. For the video monitoring software type
                // its visibility is left untouched; otherwise it shows only on the tab at index 2.
                if (this.btnResetAccess != null)
                {
                        if (AppLib.IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.VIDEO_MONITORING_SYSTEM)
                        {
                            if (this.tabUC.SelectedIndex == 2)
                                this.btnResetAccess.Visibility = Visibility.Visible;
                            else
                                this.btnResetAccess.Visibility = Visibility.Hidden;
                        }
                }

                if (this.btnScheSetting != null)
                {
                    // Schedule and Reset buttons are shown only on the tab at index 1 and hidden,
                    // not collapsed, elsewhere.
                    if (this.tabUC.SelectedIndex == 1)
                    {
                        this.btnScheSetting.Visibility = Visibility.Visible;
                        this.btnReset.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.btnScheSetting.Visibility = Visibility.Hidden;
                        this.btnReset.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch
            {
            }
            // Records the tab now shown so the next change can tell a real switch from a return to
            // the same tab.
            this.iSelTabIndex = this.tabUC.SelectedIndex;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Any colour index other than 0 to 3, including -1 for no selection, becomes 0 before
        /// being copied to the matching day combo.
        /// </summary>
        private void cboColorDay_Changed(object sender, System.Windows.RoutedEventArgs e)
        {
            ComboBoxEdit shell = sender as ComboBoxEdit;
            int SelectedIndex = 0;
            if (shell.SelectedIndex == 0)
                SelectedIndex = 0;
            else if (shell.SelectedIndex == 1)
                SelectedIndex = 1;
            else if (shell.SelectedIndex == 2)
                SelectedIndex = 2;
            else if (shell.SelectedIndex == 3)
                SelectedIndex = 3;

            // Only the combo named "cboColor_Restday" drives cboDay_Restday; any other sender
            // updates cboDay_Working.
            if (shell.Name == "cboColor_Restday")
                this.cboDay_Restday.SelectedIndex = SelectedIndex;
            else
                this.cboDay_Working.SelectedIndex = SelectedIndex;
        }

        private void chkAttPhoto_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AppLib.IngressLib.SystemSettings.IsEditState)
            {
                // Outside edit state nothing changes; in edit state the delete-photo option
                // becomes enabled and reachable by Tab.
                this.chkDeleteAttPhoto.IsEnabled = this.chkDeleteAttPhoto.IsTabStop = true;
            }
        }

        private void chkAttPhoto_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AppLib.IngressLib.SystemSettings.IsEditState)
            {
                this.chkDeleteAttPhoto.IsEnabled = this.chkDeleteAttPhoto.IsTabStop = false;
                // Unchecking attendance photos also clears the delete-photo option, so it is never
                // left checked while disabled in edit state.
                this.chkDeleteAttPhoto.IsChecked = false;
            }
        }

        private void chkSpecify_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AppLib.IngressLib.SystemSettings.IsEditState)
            {
                // Only opacity changes, and only in edit state; 1 shows the two fields at full
                // strength.
                this.txtSpecifyFirst.Opacity = 1;
                this.txtSpecifySecond.Opacity = 1;
            }
        }

        private void chkSpecify_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AppLib.IngressLib.SystemSettings.IsEditState)
            {
                this.txtSpecifyFirst.Opacity = 0.5;
                this.txtSpecifySecond.Opacity = 0.5;
            }
        }

        private void Input_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The key is passed as its enum name, such as "Enter", not as a key code.
            TreeViewHelpers.ControlInvoker.HandleKeyInput(sender, e.Key.ToString());
        }

        /// <summary>
        /// Each colour combo receives the indices chosen in the other four combos, so those four
        /// entries are built with false as the last argument. Example: with Working 0, Restday 1,
        /// Offday 2, Holiday 3 and LeaveType 4, the Working list gets false for 1 to 4 and true for
        /// 0 and 5 to 9.
        /// </summary>
        protected void LoadDropdownDayTypeColor()
        {
            // Items added directly are cleared before a new ItemsSource is assigned to each combo.
            this.cboColor_Holiday.Items.Clear();
            this.cboColor_LeaveType.Items.Clear();
            this.cboColor_Offday.Items.Clear();
            this.cboColor_Restday.Items.Clear();
            this.cboColor_Working.Items.Clear();
            this.cboColor_Holiday.ItemsSource = this.GetItems(intWorkingColorIndex, intRestdayColorIndex, intOffdayColorIndex, intLeaveTypeColorIndex);
            this.cboColor_LeaveType.ItemsSource = GetItems(intWorkingColorIndex, intRestdayColorIndex, intHolidayColorIndex, intOffdayColorIndex);
            this.cboColor_Offday.ItemsSource = GetItems(intWorkingColorIndex, intRestdayColorIndex, intHolidayColorIndex, intLeaveTypeColorIndex);
            this.cboColor_Restday.ItemsSource = GetItems(intWorkingColorIndex, intOffdayColorIndex, intHolidayColorIndex, intLeaveTypeColorIndex);
            this.cboColor_Working.ItemsSource = GetItems(intRestdayColorIndex, intOffdayColorIndex, intHolidayColorIndex, intLeaveTypeColorIndex);
        }

        /// <summary>
        /// Always returns ten items for colour ids 0 to 9; any id equal to one of the four
        /// arguments gets false as the last argument, every other id gets true. GetItems(0, 1, 2,
        /// 3) gives false for ids 0 to 3 and true for 4 to 9.
        /// </summary>
        protected List<DevExpress.Xpf.Editors.ComboBoxEditItem> GetItems(int color1, int color2, int color3, int color4)
        {
            List<DevExpress.Xpf.Editors.ComboBoxEditItem> result = new List<DevExpress.Xpf.Editors.ComboBoxEditItem>();
            for (int count = 0; count <= 9; count++)
            {
                if (!(color1 != count && color2 != count && color3 != count) || color4 == count)
                {
                    result.Add(TreeViewHelpers.ControlInvoker.CreateComboBoxItem(ColorName(count.ToString()),
                        TreeViewHelpers.ControlInvoker.GetColor(count.ToString()), false));
                }
                else
                {
                    result.Add(TreeViewHelpers.ControlInvoker.CreateComboBoxItem(ColorName(count.ToString()),
                        TreeViewHelpers.ControlInvoker.GetColor(count.ToString()), true));
                }
            }
            return result;
        }

        /// <summary>
        /// Maps ids "0" to "9" to the names used as item labels, matching the ids passed to
        /// GetColor; any other id gives an empty string.
        /// </summary>
        private string ColorName(string id)
        {
            string result;
            switch (id)
            {
                case "9":
                    result = "LIGHT_SKY_BLUE";
                    break;

                case "8":
                    result = "LIGHT_COYLAMLE";
                    break;

                case "7":
                    result = "BEST_SKY";
                    break;

                case "6":
                    result = "LIGHT_DIM_GRAY";
                    break;

                case "5":
                    result = "LIGHT_GREEN";
                    break;

                case "4":
                    result = "GRAY";
                    break;

                case "3":
                    result = "DARK_RED";
                    break;

                case "2":
                    result = "PINK";
                    break;

                case "1":
                    result = "BLACK";
                    break;

                case "0":
                    result = "WHITE";
                    break;

                default:
                    result = "";
                    break;
            }
            return result;
        }

        private void ColorEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Returns while RefreshDayTypeColors is rebuilding the lists, so the SelectedIndex
            // writes made there cannot start another rebuild.
            if (isRefreshingColors)
                return;

            // While the Edit button is visible the lists are not rebuilt; the other colour
            // handlers below apply the same two checks.
            if (btnEdit.Visibility == Visibility.Visible)
                return;

            RefreshDayTypeColors();
        }

        private void ColorEdit_Changed(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isRefreshingColors)
                return;

            if (btnEdit.Visibility == Visibility.Visible)
                return;

            RefreshDayTypeColors();
        }

        private void ColorEdit_Changed2(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isRefreshingColors)
                return;

            if (btnEdit.Visibility == Visibility.Visible)
                return;

            RefreshDayTypeColors();
        }

        private void ColorEdit_Changed3(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isRefreshingColors)
                return;

            if (btnEdit.Visibility == Visibility.Visible)
                return;

            RefreshDayTypeColors();
        }

        private void ColorEdit_Changed4(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isRefreshingColors)
                return;

            if (btnEdit.Visibility == Visibility.Visible)
                return;

            RefreshDayTypeColors();
        }

        /// <summary>
        /// Saves all five selections first because reloading the lists replaces every ItemsSource;
        /// the saved indices then both build the new lists and restore the selections. The flag is
        /// cleared only at the end, and no try block surrounds the rebuild, so an exception leaves
        /// it set and later colour changes are ignored.
        /// </summary>
        private void RefreshDayTypeColors()
        {
            isRefreshingColors = true;
            intWorkingColorIndex = cboColor_Working.SelectedIndex; 
            intRestdayColorIndex = cboColor_Restday.SelectedIndex; 
            intOffdayColorIndex = cboColor_Offday.SelectedIndex; 
            intHolidayColorIndex = cboColor_Holiday.SelectedIndex; 
            intLeaveTypeColorIndex = cboColor_LeaveType.SelectedIndex; 

            LoadDropdownDayTypeColor();
            cboColor_Working.SelectedIndex = intWorkingColorIndex;
            cboColor_Restday.SelectedIndex = intRestdayColorIndex;
            cboColor_Offday.SelectedIndex = intOffdayColorIndex;
            cboColor_Holiday.SelectedIndex = intHolidayColorIndex;
            cboColor_LeaveType.SelectedIndex = intLeaveTypeColorIndex;
            isRefreshingColors = false;
        }
    }
}
