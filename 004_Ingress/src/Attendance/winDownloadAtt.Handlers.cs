/*
 * Runs the attendance download window. The OK button calls DownloadAttendance, which locks the UI
 * and reads the checkboxes into a DownloadOptions snapshot. It then awaits either a concurrent or
 * a sequential per-device fetch and passes the returned query batches and a SerialNo/Flag/Message
 * result table to DisplayResults. ProcessAttnPhoto_wdms writes attendance photos fetched through
 * WDMSapi as insert queries in batches of 25, and SaveDownAttFlag records in DevList which devices
 * were downloaded. The progress bar and info-icon helpers re-post themselves onto the window's
 * dispatcher, so they can be called from any thread.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.core;
using AppLib.Data.model;
using AppLib.Data.api;
using System.Data;
using AppLib.Data;
using DevExpress.Xpf.Printing;
using System.Threading.Tasks;
#endregion

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadAtt.xaml
    /// </summary>
    public partial class winDownloadAtt : DevExpress.Xpf.Core.DXWindow
    {
        #region Methods

        public async Task DownloadAttendance(List<TransferDeviceInfo> _device)
        {
            // The wait cursor and disabled controls are set before any device work starts, and
            // DoEvents lets the window repaint before the long await begins.
            this.Cursor = Cursors.Wait;
            this.setControlsEnabled(false);
            bCancelDownload = false;
            DoEvents();

            // processedDevices is rebuilt on every run. dTableDone is handed to whichever fetch
            // method runs and then to DisplayResults, so both paths share one result table.
            processedDevices = new List<string>();
            DataTable dTableDone = new DataTable();
            dTableDone.Columns.Add("SerialNo");
            dTableDone.Columns.Add("Flag");
            dTableDone.Columns.Add("Message");

            // The checkbox state is copied once here, so changes made during the download do not
            // affect it. Comparing with true treats an unset (null) IsChecked as false.
            DownloadOptions options = new DownloadOptions()
            {
                isCreateNewUser = chkCreateUser.IsChecked == true,
                isDownloadAttnPhotos = chkAttnPhoto.IsChecked == true,
                isDeleteLogs = chkDeleteLog.IsChecked == true,
                isDownloadAll = chkDownloaded.IsChecked == true,
                isDeleteAttnPhotos = false
            };
            // Deleting photos is only honoured when photos are downloaded. Otherwise it stays
            // false even if its box is checked, which matches chkAttnPhoto_Unchecked clearing that
            // box.
            if (options.isDownloadAttnPhotos)
            {
                options.isDeleteAttnPhotos = chkDeletAttnPhoto.IsChecked == true;
            }
            try
            {
                List<StringBuilder> sbQueryDone;
                clsUICommon.Initialize();
                // The concurrent path runs only when more than one SDK connection is allowed and
                // the database is not MDB. A setting of 1 or any MDB database takes the one-by-one
                // path.
                if (SystemSettings.ConcurrentConnectSDK > 1 && SystemSettings.Database != DatabaseType.MDB)
                {
                    var sbQueryDoneTask = GetDevicesUserAttConcurrent(_device, options, dTableDone);
                    sbQueryDone = await sbQueryDoneTask;
                }
                else
                {
                    var sbQueryDoneTask = GetDevicesUserAtt(_device, options, dTableDone);
                    sbQueryDone = await sbQueryDoneTask;
                }
                // Both paths return a list of query builders, so DisplayResults does not need to
                // know which path produced them.
                this.DisplayResults(sbQueryDone, dTableDone, options);

            }
            catch { }
        }

        /// <summary>
        /// For "Success" rows, the photo is fetched by user name and PhotoName. For any other flag,
        /// it is fetched by PhotoFilePath and stored under the name "_FalsePhoto". Rows whose fetch
        /// returns an empty string are skipped without being counted. The method returns the result
        /// of the last flush after the loop, and false when nothing is left to flush or an
        /// exception is swallowed.
        /// </summary>
        protected bool ProcessAttnPhoto_wdms(DataTable dtWdmsTransation, string sSerialNo, string sSuccessFlag, DataTable dtWdmsUserinfo, string sUserLast, DateTime dTimeLast, ref int iDownloaded)
        {
            string sUser = string.Empty;
            string attnPhoto = string.Empty;
            int iCount = 0;
            string sQueryWDMSLog = string.Empty;
            DateTime dTime = DateTime.Now;
            DateTime dTimeValue = DateTime.Now;
            StringBuilder sbQuery = new StringBuilder();
            // This folder is passed to ResizeImage as its working location for oversized photos.
            string sLogDir = SystemSettings.StartupPath + @"\active\logs\";

            try
            {
                for (int i = 0; i < dtWdmsTransation.Rows.Count; ++i)
                {
                    dTime = clsCommon.ToDateTime(dtWdmsTransation.Rows[i]["LogDate"].ToString());
                    if (sSuccessFlag == "Success" )
                    {
                        // The user name is looked up by the row's DeviceUserId in the user table
                        // passed in with the transactions.
                        DataRow[] drUser = dtWdmsUserinfo.Select(" UserID=" + dtWdmsTransation.Rows[i]["DeviceUserId"].ToString() + "");
                        if (drUser.Length > 0)
                            sUser = drUser[0]["Name"].ToString();

                        attnPhoto = string.Empty;
                        attnPhoto = WDMSapi.GetUserAttendancePhoto(sUser, dtWdmsTransation.Rows[i]["PhotoName"].ToString(), sSerialNo);
                        if (attnPhoto == string.Empty)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        sUser = "_FalsePhoto";
                        attnPhoto = WDMSapi.GetFalseAttendancePhoto(dtWdmsTransation.Rows[i]["PhotoFilePath"].ToString());
                        if (attnPhoto == string.Empty)
                        {
                            continue;
                        }
                    }


                    // iDownloaded counts every photo fetched, including ones the next check skips
                    // as already stored. The caller therefore sees fetched photos, not written
                    // ones.
                    iDownloaded++;

                    // A row is written when sUserLast is empty or the row is newer than dTimeLast.
                    // For example, with dTimeLast at 10:00, a 09:59 row and a 10:00 row are
                    // skipped, and a 10:01 row is written.
                    if (!(sUserLast != string.Empty && dTimeLast >= dTime))
                    {
                        // Photos whose base64 text is longer than 30000 characters are decoded and
                        // replaced by whatever ResizeImage returns. Shorter ones are stored as
                        // fetched.
                        if (attnPhoto.Length > 30000)
                        {
                            byte[] bytePhoto = Convert.FromBase64String(attnPhoto);
                            attnPhoto = Function.ResizeImage(sLogDir, bytePhoto, "AttLogs.JPEG");
                        }

                        dTimeValue = clsCommon.ToDateTime(dtWdmsTransation.Rows[i]["LogDate"].ToString());
                        sbQuery.Append(clsSQL.AuditDataPhoto_CreateQuery(sSerialNo, sUser, dTimeValue.ToString(AppLib.Data.Color565.Encode(75994428756u)), sSuccessFlag, attnPhoto));
                        iCount++;

                        // The buffer is flushed every 25 queries. MDB goes through
                        // DAOBatchUpdate_Split, and other databases go through ProcessQuery_Photo
                        // and then SQLUpdateCommand. For example, 60 writable rows give two
                        // flushes of 25 inside the loop and a final 10 after it.
                        if (iCount == 25)
                        {
                            if (SystemSettings.Database == DatabaseType.MDB)
                            {
                                DatabaseManagement.DAOBatchUpdate_Split(sbQuery.ToString());
                                sbQuery.Clear();
                                iCount = 0;
                            }
                            else
                            {
                                sQueryWDMSLog = Function.ProcessQuery_Photo(sbQuery.ToString());
                                clsCommon.SQLUpdateCommand(sQueryWDMSLog);
                                sbQuery.Clear();
                                iCount = 0;
                            }
                        }
                    }
                }

                // The remaining fewer-than-25 queries are flushed here, and the result of this
                // flush becomes the method's return value.
                if (sbQuery.Length > 0)
                {
                    if (SystemSettings.Database == DatabaseType.MDB)
                    {
                        return DatabaseManagement.DAOBatchUpdate_Split(sbQuery.ToString());
                    }
                    sQueryWDMSLog = Function.ProcessQuery_Photo(sbQuery.ToString());
                    return clsCommon.SQLUpdateCommand(sQueryWDMSLog);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Builds one UPDATE on DevList that sets DefaultDataDownAttnFlag to -1 for serials in the
        /// list and 0 for the rest, and sets DataDownAttnFlag the same way. Both lists start with
        /// the entry 'Success'. For devices A and B, the text grows to Success','A','B',' and is
        /// trimmed to Success','A','B. It then becomes Success','A','B') and gives
        /// in('Success','A','B').
        /// </summary>
        protected void SaveDownAttFlag(List<TransferDeviceInfo> _device)
        {
            string sQueryDevice = string.Empty;
            string defaultDataDownAttnFlag = string.Empty;
            string dataDownAttnFlag = string.Empty;

            defaultDataDownAttnFlag = "Success','";
            dataDownAttnFlag = "Success','";

            foreach (TransferDeviceInfo transferInfo in _device)
            {
                // Each serial has its single quotes doubled so it can sit inside a SQL string
                // literal. Each serial is followed by ','.
                defaultDataDownAttnFlag = defaultDataDownAttnFlag + transferInfo.drDevice["SerialNo"].ToString().Replace("'", "''") + "','";
                dataDownAttnFlag = dataDownAttnFlag + transferInfo.drDevice["SerialNo"].ToString().Replace("'", "''") + "','";
            }
            // The last ',' is removed, but only when at least one device was appended.
            // With an empty list the text stays "Success','".
            defaultDataDownAttnFlag = _device.Count > 0 ? defaultDataDownAttnFlag.Remove(defaultDataDownAttnFlag.Length - 3, 3) : defaultDataDownAttnFlag;
            defaultDataDownAttnFlag += "')";
            dataDownAttnFlag = _device.Count > 0 ? dataDownAttnFlag.Remove(dataDownAttnFlag.Length - 3, 3) : dataDownAttnFlag;
            dataDownAttnFlag += "')";

            sQueryDevice = "UPDATE DevList " +
                            " SET DefaultDataDownAttnFlag = " +
                            " iif(SerialNo not in('" + defaultDataDownAttnFlag +
                            ", 0, " +
                            " -1), " +
                            " DataDownAttnFlag = 0, " +
                            " DataDownAttnFlag = " +
                            " iif(SerialNo not in('" + dataDownAttnFlag +
                            ", 0, " +
                            " -1) ";

            // The statement is run through the split variant of the update command.
            clsCommon.SQLUpdateCommand_Split(sQueryDevice);
        }

        #region Device Connection
        protected async Task<bool> CheckAwdmsDeviceConnectionStatus(DataRow drDevice)
        {
            String serviceProvider = drDevice["ServiceProvider"].ToString();

            return true;
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// The handler is async void because WPF event handlers must return void. It downloads the
        /// devices held in the window's _device field.
        /// </summary>
        private async void btnOK_Click(object sender, RoutedEventArgs e)
        {
           
              await DownloadAttendance(_device);
            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A click on a header checkbox selects the row and pushes a state to its children. The
        /// value passed to SelectAllChildItem is the opposite of the IsChecked read here, which is
        /// the state the box takes once the click toggles it. SelectParentCheck then updates the
        /// parents.
        /// </summary>
        private void TreeViewItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox checkBox = e.Source as CheckBox;
                    // This cast chain expects the CheckBox → StackPanel → TreeViewItem layout. Any
                    // other layout gives null, and the resulting exception is logged below.
                    StackPanel panel = checkBox.Parent as StackPanel;
                    TreeViewItem item = panel.Parent as TreeViewItem;

                    item.IsSelected = true;

                    if (checkBox.IsChecked == true)
                    {
                        clsUICommon.SelectAllChildItem(item, false);
                        clsUICommon.SelectParentCheck(item);
                    }

                    else
                    {
                        clsUICommon.SelectAllChildItem(item, true);
                        clsUICommon.SelectParentCheck(item);
                    }
                }
            }
            catch (Exception ex)
            {
               clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winDownloadAtt.TreeViewItem_MouseDown", ex.Source, ex.ToString());
            }
        }

        /// <summary>
        /// A right-click selects the row whether it lands on the row itself, its header checkbox or
        /// its header image. Any other source leaves the selection unchanged.
        /// </summary>
        private void TreeViewItem_MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox checkBox = e.Source as CheckBox;
                    StackPanel panel = checkBox.Parent as StackPanel;
                    TreeViewItem item = panel.Parent as TreeViewItem;

                    item.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem item = e.Source as TreeViewItem;
                    item.IsSelected = true;
                }

                else if (e.Source is Image)
                {
                    Image image = e.Source as Image;
                    StackPanel panel = image.Parent as StackPanel;
                    TreeViewItem item = panel.Parent as TreeViewItem;

                    item.IsSelected = true;
                }
            }
            catch { }
        }

        private void TreeViewItem_KeyDown(object sender, RoutedEventArgs e)
        {
            try
            {
                // The enclosing TreeViewItem is found by walking up from the sender. If none is
                // found, nothing happens and the key is not marked handled.
                TreeViewItem treeViewItem = clsUICommon.VisualUpwardSearch((DependencyObject)sender);

                if (treeViewItem != null)
                {
                    treeViewItem.Focus();
                    e.Handled = true;

                    // sender as CheckBox is null when the key event did not come from a checkbox,
                    // and that null is passed on as is.
                    SelectDeselectAllChildItem(treeViewItem, sender as CheckBox);
                }
            }
            catch { }
        }

        private void winDownloadAtt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

             // The window refuses to close while isDownloading is set.
             if (isDownloading) { e.Cancel = true; }
        }

        private void chkAttnPhoto_Checked(object sender, RoutedEventArgs e)
        {
            // The delete-photo option can be used only while photo download is checked.
            chkDeletAttnPhoto.IsEnabled = chkDeletAttnPhoto.IsTabStop = true;
        }

        private void chkAttnPhoto_Unchecked(object sender, RoutedEventArgs e)
        {
            chkDeletAttnPhoto.IsEnabled = chkDeletAttnPhoto.IsTabStop = false;
            // Unchecking also clears the option, so a hidden choice cannot stay set for the next
            // download.
            chkDeletAttnPhoto.IsChecked = false;
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                clsUICommon.Filter(DeviceTreeView, txtSearch.Text);
            }
            catch { }
        }

        #endregion

        #region Progress Bar

        protected void InitializeProgressBar(DevExpress.Xpf.Editors.ProgressBarEdit prgBar)
        {
            // Invoke is synchronous, so a caller on another thread waits until the bar is reset
            // and visible. The update and error helpers below use BeginInvoke and return at once.
            if (!this.Dispatcher.CheckAccess())
            {
                // The method re-enters itself on the UI thread through the delegate, where
                // CheckAccess succeeds and the else branch runs.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new InitProgressBarCallback(InitializeProgressBar),
                                        prgBar);
            }
            else
            {
                try
                {
                    prgBar.Value = 0.0;
                    clsUICommon.ResetProgressBar(prgBar);
                    prgBar.Visibility = Visibility.Visible;
                    DoEvents();
                }
                catch { }
            }
        }

        protected void UpdateProgressBar(DevExpress.Xpf.Editors.ProgressBarEdit prgBar, double value)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new UpdProgressBarCallback(UpdateProgressBar),
                                        prgBar, value);
            }
            else
            {
                try
                {
                    prgBar.Value = value;
                    DoEvents();
                }
                catch { }
            }
        }

        protected void UpdateProgressBarError(DevExpress.Xpf.Editors.ProgressBarEdit prgBar)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new UpdProgressBarErrorCallback(UpdateProgressBarError),
                                        prgBar);
            }
            else
            {
                try
                {
                    // Errors are shown as a full bar in the DarkOrange theme, with Tag set to -1
                    // as a marker on the bar.
                    DevExpress.Xpf.Core.ThemeManager.SetThemeName(prgBar, "DarkOrange");
                    prgBar.Tag = -1;
                    prgBar.Value = 100.0;
                    DoEvents();
                }
                catch { }
            }
        }
        /// <summary>
        /// Reads the array that InitializeImageInfo stores in Tag: device name, serial, then
        /// content. With "Gate 1" and "X1" the title is "Gate 1 (X1)". With an empty serial it is
        /// just the name, and with an empty name the default title is kept.
        /// </summary>
        protected void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image image = sender as Image;
                object[] articles = image.Tag as object[];
                wInformationBox wInfo = new wInformationBox();
                if (articles[0].ToString() != string.Empty && articles[1].ToString() != string.Empty)
                    wInfo.Title = articles[0].ToString() + " (" + articles[1].ToString() + ")";
                else if (articles[0].ToString() != string.Empty)
                    wInfo.Title = articles[0].ToString();
                wInfo.ContentMessage = articles[2].ToString();
                wInfo.ShowDialog();
            }
            catch { }
        }
        #endregion

        #region Task Bar
        /// <summary>
        /// Stores the device details in the image's Tag for the click handler to read.
        /// </summary>
        protected void InitializeImageInfo(Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new InitImageInfoCallback(InitializeImageInfo),
                                        imgInfo, sDeviceName, sSerialNo, sContent);
            }
            else
            {
                try
                {
                    imgInfo.ToolTip = clsFuncs.PopulateMultilangual("ClickDetails");
                    imgInfo.Visibility = Visibility.Visible;
                    imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
                    // Removing the handler before adding it keeps exactly one subscription when
                    // this is called again for the same image. Delegates with the same target and
                    // method compare equal, so the new instance removes the earlier one.
                    imgInfo.MouseLeftButtonDown -= new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                    imgInfo.MouseLeftButtonDown += new MouseButtonEventHandler(imgInfo_MouseLeftButtonDown);
                }
                catch { }
            }
        }
        #endregion
        #endregion
    }
}
