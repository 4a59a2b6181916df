/*
 * Supplies the monitoring panel's control logic: a placeholder table for the verified-user tiles,
 * the tab-change routing that loads each tab's grid on the UI thread, the start/pause toggle,
 * clearing of the real-time log, and the filter popups. The event, user and door popups write
 * their results into shared fields: the all-selected flags, the two event dictionaries and the
 * dtLogUser and dtLogDoor tables. GetAllEvent_Controller, GetAllEvent_Stand, GetAllDoor and
 * GetAllUser later read those same fields to build comma-separated, newline-broken value lists. A
 * popup therefore has to run, or the fields have to hold their defaults, before the builders are
 * called.
 */
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : UserControl
    {
        #region Default User Info
        /// <summary>
        /// Builds a table with 32 string or image columns, eight per-user fields for each of four
        /// slots numbered 1 to 4. Each row therefore holds four user tiles side by side. Every slot
        /// gets the same default photo, "00:00:00" as time, empty ID, name, status, door and date,
        /// and the localized "Department" caption.
        /// </summary>
        protected DataTable LoadDefaultVerifieduser()
        {
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("colUserID1", typeof(string));
            dtTemp.Columns.Add("colUserID2", typeof(string));
            dtTemp.Columns.Add("colUserID3", typeof(string));
            dtTemp.Columns.Add("colUserID4", typeof(string));
            dtTemp.Columns.Add("colUserName1", typeof(string));
            dtTemp.Columns.Add("colUserName2", typeof(string));
            dtTemp.Columns.Add("colUserName3", typeof(string));
            dtTemp.Columns.Add("colUserName4", typeof(string));
            dtTemp.Columns.Add("colUserDate1", typeof(string));
            dtTemp.Columns.Add("colUserDate2", typeof(string));
            dtTemp.Columns.Add("colUserDate3", typeof(string));
            dtTemp.Columns.Add("colUserDate4", typeof(string));
            dtTemp.Columns.Add("colUserStatus1", typeof(string));
            dtTemp.Columns.Add("colUserStatus2", typeof(string));
            dtTemp.Columns.Add("colUserStatus3", typeof(string));
            dtTemp.Columns.Add("colUserStatus4", typeof(string));
            dtTemp.Columns.Add("colUserDoor1", typeof(string));
            dtTemp.Columns.Add("colUserDoor2", typeof(string));
            dtTemp.Columns.Add("colUserDoor3", typeof(string));
            dtTemp.Columns.Add("colUserDoor4", typeof(string));
            dtTemp.Columns.Add("colUserImage1", typeof(BitmapImage));
            dtTemp.Columns.Add("colUserImage2", typeof(BitmapImage));
            dtTemp.Columns.Add("colUserImage3", typeof(BitmapImage));
            dtTemp.Columns.Add("colUserImage4", typeof(BitmapImage));
            dtTemp.Columns.Add("colUserTime1", typeof(string));
            dtTemp.Columns.Add("colUserTime2", typeof(string));
            dtTemp.Columns.Add("colUserTime3", typeof(string));
            dtTemp.Columns.Add("colUserTime4", typeof(string));
            dtTemp.Columns.Add("colUserDepartment1", typeof(string));
            dtTemp.Columns.Add("colUserDepartment2", typeof(string));
            dtTemp.Columns.Add("colUserDepartment3", typeof(string));
            dtTemp.Columns.Add("colUserDepartment4", typeof(string));
            int count = 0;
            DataRow dr = null;
            // One BitmapImage instance is created here and the same object is placed in every
            // image cell.
            BitmapImage imageDefault = new BitmapImage(new Uri("/Ingressus.GUI;component/Images/Monitoring-User-Photo.png", UriKind.Relative));
            try
            {
                // count tracks the slot being filled. At i=1 count is 0, so a new row starts and
                // count becomes 1. After slot 1 it goes to 2, then 3, then 4. At i=4 the full row
                // is added and count resets to 0, so i=5 starts the second row. Eight passes give
                // two rows of four.
                for (int i = 1; i <= 8; i++)
                {
                    if (count == 0)
                    {
                        dr = dtTemp.NewRow();
                        count = count + 1;
                    }
                    dr["colUserID" + count.ToString()] = "";
                    dr["colUserName" + count.ToString()] = "";
                    dr["colUserStatus" + count.ToString()] = "";
                    dr["colUserDoor" + count.ToString()] = "";
                    dr["colUserDate" + count.ToString()] = "";
                    dr["colUserImage" + count.ToString()] = imageDefault;
                    dr["colUserTime" + count.ToString()] = "00:00:00";
                    dr["colUserDepartment" + count.ToString()] = clsFuncs.PopulateMultilangual("Department");
                    // A row is only added to the table once slot 4 is filled. With eight passes, a
                    // multiple of four, no partly filled row is left over.
                    if (count == 4)
                    {
                        dtTemp.Rows.Add(dr);
                        count = 0;
                    }
                    else
                    {
                        count = count + 1;
                    }

                }
            }
            catch
            {

            }
            return dtTemp;
        }

        #endregion

        #region | Controls Function |
        private void tabUC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadCurrentTabGrid();
        }

        /// <summary>
        /// Reloads the grid for the selected tab. Index 0 is the door list, 1 real-time, 2 health
        /// monitor, 3 verified users and 4 the log view. Any other index only gets the door-event
        /// reset below. Exceptions are logged with the class and method name rather than thrown.
        /// </summary>
        protected void LoadCurrentTabGrid()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // When called off the UI thread, the method re-posts itself to the dispatcher and
                // returns at once. The caller does not wait for the tab to load.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(LoadCurrentTabGrid));
                return;
            }

            try
            {
                // Runs before the branch on SelectedIndex, so the reset happens on every tab
                // change, whichever tab is chosen.
                UpdateDoorEventButtonAndBarItem("", false, "");

                // Door Monitoring List
                if (tabUC.SelectedIndex == 0)
                {
                    // The door zone style is loaded only the first time the door tab is shown.
                    // bDoorZoneStyleLoaded stays true afterwards.
                    if (!bDoorZoneStyleLoaded)
                    {
                        LoadDoorZoneListStyle();
                        bDoorZoneStyleLoaded = true;
                    }

                    // Always true here, so only the null check on lastUserInfo decides whether the
                    // panel is filled.
                    bool showUserImg = true;
                    // The first entry of Monitoring_LastVerifiedUserInfo is treated as the last verified user. An
                    // empty list leaves the previous panel contents and visibility unchanged.
                    objLastVeriedUserInfo lastUserInfo = Monitoring_LastVerifiedUserInfo.Count > 0 ? Monitoring_LastVerifiedUserInfo[0] : null;
                    if (showUserImg == true && lastUserInfo != null)
                    {
                        string userImg = string.Empty;
                        BitmapImage imageSource = null;
                        if (!string.IsNullOrEmpty(lastUserInfo.UserImage))
                        {
                            // The returned string is turned into a Uri. If it is not a valid
                            // absolute URI, the constructor throws, and the catch below logs it.
                            // The text fields, panel visibility and LoadGridDoorZone are then
                            // skipped for this call.
                            userImg = GetFileFromFtp(@"/UserImg/", lastUserInfo.UserImage);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            // OnLoad reads the whole image at EndInit so the source file is not
                            // held open. IgnoreImageCache makes WPF reread the file even if a
                            // photo with the same URI was loaded before.
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                            imageSource.UriSource = new Uri(userImg);    
                            imageSource.EndInit(); 
                            imgUser.Source = imageSource;
                        }
                        else
                        {
                            // A user with no image name gets an empty photo control rather than
                            // the previous user's photo.
                            imgUser.Clear();
                        }
                        
                        txtLastVerified_DateTime.Text = lastUserInfo.DisplayDate;
                        txtLastVerified_Department.Text = lastUserInfo.Department;
                        txtLastVerified_DoorName.Text = lastUserInfo.DoorName;
                        txtLastVerified_Name.Text = lastUserInfo.UserName;
                        txtLastVerified_UserID.Text = lastUserInfo.UserID;
                        grpLastVerifiedUser.Visibility = System.Windows.Visibility.Visible;
                    }
                    // Here the door grid is loaded after the last-verified panel.
                    // LoadCurrentTabGrid_Background does it the other way round.
                    LoadGridDoorZone();

                    ShowPanelDetailsScrollViewer(false);
                }
                // Real-time
                else if (tabUC.SelectedIndex == 1)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridRealtime();
                }
                // Verified User
                else if (tabUC.SelectedIndex == 3)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadVerifiedUser();
                }
                // Health Monitor
                else if (tabUC.SelectedIndex == 2)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridHealthMonitor();
                }
                // Log View
                else if (tabUC.SelectedIndex == 4)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridLog();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "", ex.Message);
            }
        }

        /// <summary>
        /// Background counterpart of LoadCurrentTabGrid. The caller supplies both the show flag and
        /// the user record instead of the method reading Monitoring_LastVerifiedUserInfo. For tab 0
        /// it skips the door-event reset, the one-time style load and the
        /// ShowPanelDetailsScrollViewer call that LoadCurrentTabGrid makes. The other tabs are
        /// handled the same way.
        /// </summary>
        protected void LoadCurrentTabGrid_Background(bool showUserImage, objLastVeriedUserInfo lastUserInfo)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // The two arguments are passed through BeginInvoke so the re-posted call on the UI
                // thread sees the same values.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<bool, objLastVeriedUserInfo>(LoadCurrentTabGrid_Background), showUserImage, lastUserInfo);
                return;
            }

            string userImg = string.Empty;
            BitmapImage imageSource = null;
            
            try
            {
                // Door Monitoring List
                if (tabUC.SelectedIndex == 0)
                {
                    LoadGridDoorZone();
                 
                    // When showUserImage is false or lastUserInfo is null, the last-verified panel
                    // keeps its current contents and visibility.
                    if (showUserImage == true && lastUserInfo != null)
                    {
                        if (!string.IsNullOrEmpty(lastUserInfo.UserImage))
                        {
                            // Same image loading as LoadCurrentTabGrid. An invalid path throws,
                            // and the catch below logs it after the door grid has already been
                            // loaded.
                            userImg = GetFileFromFtp(@"/UserImg/", lastUserInfo.UserImage);
                            imageSource = new BitmapImage();
                            imageSource.BeginInit();
                            imageSource.CacheOption = BitmapCacheOption.OnLoad;
                            imageSource.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                            imageSource.UriSource = new Uri(userImg);
                            imageSource.EndInit();
                            imgUser.Source =  imageSource;
                        }
                        else
                        {
                            imgUser.Clear();
                        }

                        txtLastVerified_DateTime.Text = lastUserInfo.DisplayDate;
                        txtLastVerified_Department.Text = lastUserInfo.Department;
                        txtLastVerified_DoorName.Text = lastUserInfo.DoorName;
                        txtLastVerified_Name.Text = lastUserInfo.UserName;
                        txtLastVerified_UserID.Text = lastUserInfo.UserID;
                        grpLastVerifiedUser.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                // Real-time
                else if (tabUC.SelectedIndex == 1)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridRealtime();
                }
                // Verified User
                else if (tabUC.SelectedIndex == 3)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadVerifiedUser();
                }
                // Health Monitor
                else if (tabUC.SelectedIndex == 2)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridHealthMonitor();
                }
                // Log View
                else if (tabUC.SelectedIndex == 4)
                {
                    ShowPanelDetailsScrollViewer(false);
                    LoadGridLog();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "", ex.Message);
            }
        }

        private void barConnectAll_Click(object sender, RoutedEventArgs e)
        {
            // Each bar button passes its own code to MainWindow.RemoteFunction: 0 from
            // connect-all, 1 from disconnect-all and 2 from reboot-all.
            MainWindow.RemoteFunction(0);
        }

        private void barDisconnectAll_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.RemoteFunction(1);
        }

        private void barRebootAll_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.RemoteFunction(2);
        }

        private void barStopAlarm_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation defaults to No. RemoteStopAlarm is only called when the user
            // answers Yes.
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure to stop all alarms?"),
                SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                MainWindow.RemoteStopAlarm("");
            }
        }

        /// <summary>
        /// Returns the first element of the selected door's Tag, read as an object array. It
        /// returns "" when no door is selected. A Tag that is not an object array, or a null first
        /// element, throws here, and nothing in this method catches it.
        /// </summary>
        public string GetSelectedDoorID()
        {
            string id = "";
            if (gCurrentSelectedDoor != null)
            {
                id = ((object[])(gCurrentSelectedDoor.Tag))[0].ToString();
            }

            return id;
        }

        /// <summary>
        /// Returns the selected door grid itself, which is null when none is selected.
        /// </summary>
        public Grid GetSelectedDoor()
        {
            return gCurrentSelectedDoor;
        }

        #endregion

        #region Monitoring Start/Pause
        
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            SetMonitoringStatus(true);
        }

        private void btnPause_Click(object sender, RoutedEventArgs e)
        {
            SetMonitoringStatus(false);
        }

        /// <summary>
        /// Keeps each start/pause pair opposite. The pairs are on the monitor tab, the health tab
        /// and the main window bar, plus the global SystemSettings.IsMonitoring flag. Both status
        /// texts show the same caption. Exceptions are swallowed. If the main window bar access
        /// fails, the flag is already set but the status texts keep their old captions.
        /// </summary>
        public void SetMonitoringStatus(bool status)
        {
            try
            {
                btnStart.IsEnabled = !status;
                btnPause.IsEnabled = status;

                btnHealthStart.IsEnabled = !status;
                btnHealthPause.IsEnabled = status;

                SystemSettings.IsMonitoring = status;

                MainWindow.barMonitorStart.IsEnabled = !status;
                MainWindow.barMonitorPause.IsEnabled = status;
                
                if (status)
                {
                    txtStatus.Text = sStatusStarted;
                    txtHealthStatus.Text = sStatusStarted;
                }
                else
                {
                    txtStatus.Text = sStatusPaused;
                    txtHealthStatus.Text = sStatusPaused;
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Clear Log

        /// <summary>
        /// After a Yes answer, empties the real-time table and detaches the grid. Declining leaves
        /// both the table and the grid untouched.
        /// </summary>
        private void btnClearLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Are you sure to clear all datas?"),
                    SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The log table is cleared under the same lock object used for Lock_RealTimeMonitor.
                    // This keeps it from being cleared while another holder of that lock is
                    // working on it.
                    lock (Lock_RealTimeMonitor)
                    {
                        dtRealTimeMonitor.Rows.Clear();
                    }

                    // The grid is unbound and its count column hidden after the lock is released.
                    // Only the table clearing itself is guarded.
                    grdMonitor.ItemsSource = null;
                    grdMonitor.Columns["colCount"].Visible = false;
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Rebuilds the log grid through BuildGridLog without clearing anything first.
        /// </summary>
        private void btnRefreshLog_Click(object sender, RoutedEventArgs e)
        {
            BuildGridLog();
        }

        #endregion

        #region Filter

        /// <summary>
        /// Opens the event-type picker with the current selections. Only an OK result copies the
        /// flags and dictionaries back. If both all flags are set, the box shows sAllCaption.
        /// Otherwise it shows every value of both dictionaries joined by "|", Ingressus entries
        /// first. For example, "Door open" and "Alarm" give "Door open|Alarm", and two empty
        /// dictionaries give "".
        /// </summary>
        private void imgEvent_btnRight_Click(object sender, RoutedEventArgs e)
        {
            Ingress.reports.popup.wEventType wins = new Ingress.reports.popup.wEventType(dictEventIngressus, dictEventStandAlone, bAllEventIngressus, bAllEventStandAlone, true, 0);

            if (wins.ShowDialog() == true)
            {
                bAllEventStandAlone = wins.AllEvent_Stand;
                bAllEventIngressus = wins.AllEvent_Ingressus;

                dictEventIngressus = wins.ListIngressus;
                dictEventStandAlone = wins.ListStandAlone;

                if (bAllEventIngressus && bAllEventStandAlone)
                {
                    txtEvent.Text = sAllCaption;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (System.Collections.Generic.KeyValuePair<string, string> strsAdd in dictEventIngressus)
                    {
                        sb.Append(strsAdd.Value + "|");
                    }
                    foreach (System.Collections.Generic.KeyValuePair<string, string> strsAdd in dictEventStandAlone)
                    {
                        sb.Append(strsAdd.Value + "|");
                    }
                    // Drops the trailing "|" left by the last append. The length check keeps an
                    // empty builder from being shortened.
                    if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
                    txtEvent.Text = sb.ToString();
                }
            }
        }

        /// <summary>
        /// On OK, stores the picked user table and all flag. The text box lists the picked names
        /// joined by "|". GetAllUser later reads dtLogUser rather than this text.
        /// </summary>
        private void imgUser_btnRight_Click(object sender, RoutedEventArgs e)
        {
            Ingress.reports.popup.wUser wins = new Ingress.reports.popup.wUser(dtLogUser, txtUser.Text.Trim(), bAllLogUser, true, false, false);

            if (wins.ShowDialog() == true)
            {
                bAllLogUser = wins.AllSelected;
                dtLogUser = wins.UserInfo;
                txtUser.Text = string.Join("|", wins.UserName);
            }
        }

        /// <summary>
        /// On OK, stores the picked door table and all flag. The popup's DoorName goes into the
        /// text box as given.
        /// </summary>
        private void imgDeviceID_btnRight_Click(object sender, RoutedEventArgs e)
        {
            Ingress.reports.popup.wDoor wins = new Ingress.reports.popup.wDoor(dtLogDoor, txtDeviceID.Text.Trim(), bAllLogDoor, true, 0);

            if (wins.ShowDialog() == true)
            {
                dtLogDoor = wins.DoorInfo;
                bAllLogDoor = wins.AllSelected;
                txtDeviceID.Text = wins.DoorName;
            }
        }

        /// <summary>
        /// Returns "" when all controller events are selected. Otherwise the list starts with the
        /// quoted '-1' entry, so it has at least one value even with an empty dictionary. Each
        /// dictionary key follows unquoted with a trailing comma on its own line. The result then
        /// goes through RemoveLastChar and gets a closing newline. An exception also yields "", the
        /// same as all-selected.
        /// </summary>
        protected string GetAllEvent_Controller()
        {
            try
            {
                if (bAllEventIngressus)
                    return "";

                string EMP_LIST = "";
                EMP_LIST = EMP_LIST + "'-1'," + Environment.NewLine;
                foreach (System.Collections.Generic.KeyValuePair<string, string> strsAdd in dictEventIngressus)
                {
                    EMP_LIST = EMP_LIST + strsAdd.Key + "," + Environment.NewLine;
                }
                EMP_LIST = clsCommon.RemoveLastChar(EMP_LIST, 1);
                EMP_LIST = EMP_LIST + Environment.NewLine;
                return EMP_LIST;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same list building as GetAllEvent_Controller, but driven by bAllEventStandAlone and the
        /// stand-alone event dictionary.
        /// </summary>
        protected string GetAllEvent_Stand()
        {
            try
            {
                if (bAllEventStandAlone)
                    return "";

                string EMP_LIST = "";
                EMP_LIST = EMP_LIST + "'-1'," + Environment.NewLine;
                foreach (System.Collections.Generic.KeyValuePair<string, string> strsAdd in dictEventStandAlone)
                {
                    EMP_LIST = EMP_LIST + strsAdd.Key + "," + Environment.NewLine;
                }
                EMP_LIST = clsCommon.RemoveLastChar(EMP_LIST, 1);
                EMP_LIST = EMP_LIST + Environment.NewLine;
                return EMP_LIST;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same pattern for doors: '-1' first, then the first column of each row in dtLogDoor,
        /// unquoted. A null dtLogDoor or other failure returns "", just like the all-doors case.
        /// </summary>
        protected string GetAllDoor()
        {
            try
            {
                if (bAllLogDoor)
                    return "";

                string door_list = "";
                door_list = door_list + "'-1'," + Environment.NewLine;
                foreach (DataRow dr in dtLogDoor.Rows)
                {
                    door_list = door_list + dr[0] + "," + Environment.NewLine;
                }

                return clsCommon.RemoveLastChar(door_list, 1) + Environment.NewLine;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Fills both output strings from the same dtLogUser rows: user_Ingress from CardNumber and
        /// user_Stand from EmpCardNo. Both start with '-1'. Each value is wrapped in single quotes
        /// with inner quotes doubled, so O'Neil becomes 'O''Neil'. All-selected or any failure sets
        /// both outputs to empty strings.
        /// </summary>
        protected void GetAllUser(ref string user_Ingress, ref string user_Stand)
        {
            try
            {
                string _userInfo = txtUser.Text.Trim();

                if (bAllLogUser)
                {
                    user_Ingress = string.Empty;
                    user_Stand = string.Empty;
                }
                else
                {
                    user_Ingress = "'-1'," + Environment.NewLine;
                    user_Stand = "'-1'," + Environment.NewLine;

                    foreach (DataRow dr in dtLogUser.Rows)
                    {
                        user_Ingress = user_Ingress + "'" + dr["CardNumber"].ToString().Replace("'", "''") + "'," + Environment.NewLine;

                        user_Stand = user_Stand + "'" + dr["EmpCardNo"].ToString().Replace("'", "''") + "'," + Environment.NewLine;
                    }

                    user_Ingress = clsCommon.RemoveLastChar(user_Ingress, 1);
                    user_Ingress = user_Ingress + Environment.NewLine;

                    user_Stand = clsCommon.RemoveLastChar(user_Stand, 1);
                    user_Stand = user_Stand + Environment.NewLine;
                }
            }
            catch
            {
                user_Ingress = string.Empty;
                user_Stand = string.Empty;
            }
        }

        #endregion

    }
}
