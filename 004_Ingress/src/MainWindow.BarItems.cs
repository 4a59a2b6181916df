/*
 * Sets which ribbon bar items and page groups of the main window are enabled or visible. The state
 * comes from user privileges, the selected door's status, the active module, the selected tree
 * node and the cloud login rows stored in the database. The file also holds guard checks that
 * other handlers call before they act; each returns true, usually after showing a message, when
 * the caller should stop. The public static entry points forward to the instance methods on
 * Application.Current.MainWindow, so they need that window to be this MainWindow; otherwise the
 * as-cast yields null and the call throws. Shared SystemSettings flags tie the setters
 * (Client_ChangeDB, Client_ChangeServerConfig) to the guards that read them. Most methods catch
 * every exception, either silently or by writing the error log, so a failure partway leaves
 * earlier assignments in place.
 */
using System;
using System.Data;
using System.Windows;
using System.Reflection;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using VideoOS.Platform;
using AppLib.IngressLib;
using NAudio.Wave;
using Label = System.Windows.Controls.Label;
using System.Windows.Threading;
using Ingress.Door;
using DevExpress.Mvvm;
using System.Windows.Controls;
using System.Threading;
using IngressLib = AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>Does it on the main window (the bar items are the window's).</summary>
        public static void ShowTreeNodeBarItem_MonitorDoorSettings(string DoorCurrentStatus, bool hasCamera, string doorType)
        {
            (Application.Current.MainWindow as MainWindow).ShowTreeNodeBarItem_MonitorDoorSettings_OfWindow(DoorCurrentStatus, hasCamera, doorType);
        }

        /// <summary>
        /// Drives the remote open, remote close, alarm reset and live view buttons for the selected
        /// door. It only acts when the module name is NV. Elsewhere those buttons keep whatever
        /// state an earlier call left, for example the all-off state from DisableAllBarItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowTreeNodeBarItem_MonitorDoorSettings_OfWindow(string DoorCurrentStatus, bool hasCamera, string doorType)
        {
            #region Monitor Door

            try
            {
                // The module name is compared exactly, so any other spelling or case skips the
                // whole block and the buttons stay as they were.
                if (SystemSettings.ModuleName == "NV")
                {

                    // An OSDP door never gets the three remote control buttons, whatever its
                    // status. The live view rule after this branch still applies to it.
                    if (doorType == "OSDP")
                    {
                        barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                        barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                        barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                    }
                    else
                    {
                        // The status is matched as an exact, case-sensitive string. "Locked" and
                        // "Unlocked" offer open and close, "Alarm" offers only alarm reset, and
                        // "Online", "Offline" or any other value, such as "locked", turns all
                        // three off.
                        switch (DoorCurrentStatus)
                        {
                            case "Online":
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                                break;
                            case "Offline":
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                                break;
                            case "Locked":
                                // Status alone is not enough: the user privilege still decides. A
                                // locked door seen by a user without RemoteCloseDoor leaves the
                                // close button disabled.
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = UserPrivilege.Monitoring.RemoteCloseDoor;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = UserPrivilege.Monitoring.RemoteOpenDoor;
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                                break;
                            case "Unlocked":
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = UserPrivilege.Monitoring.RemoteCloseDoor;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = UserPrivilege.Monitoring.RemoteOpenDoor;
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                                break;
                            case "Alarm":
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                                // Alarm is the only status in which alarm reset can be enabled,
                                // and then only for users who hold DoorAlarmReset.
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = UserPrivilege.Monitoring.DoorAlarmReset;
                                break;
                            default:
                                barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                                barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                                break;
                        }
                    }

                    // The & on two bools evaluates both sides and is true only when both are. A
                    // user with the live view privilege looking at a door without a camera gets a
                    // disabled button. This runs for OSDP doors too.
                    barItem_Monitor_Live.IsEnabled = UserPrivilege.Monitoring.ShowLiveView & hasCamera;
                }

            }
            catch (Exception ex)
            {
                // The exception is only logged with class name, method name, database name and
                // message. Buttons assigned before the failure keep their new state and the rest
                // keep their old one.
                clsFuncs.WriteErrorLog(MethodInfo.GetCurrentMethod().DeclaringType.ToString(), MethodBase.GetCurrentMethod().Name, SystemSettings.DataBaseName, ex.Message);
            }


            #endregion
        }

        /// <summary>Does it on the main window (the bar items are the window's).</summary>
        public static void ShowTreeNodeBarItem_SystemSettings()
        {
            (Application.Current.MainWindow as MainWindow).ShowTreeNodeBarItem_SystemSettings_OfWindow();
        }

        /// <summary>
        /// All seventeen system settings items follow the single View privilege. There is no
        /// per-item privilege here, so a viewer gets every item at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowTreeNodeBarItem_SystemSettings_OfWindow()
        {
            try
            {
                // Both branches list the same items. An item added to one branch must be added to
                // the other, or it stays stuck in its last state when the privilege changes.
                if (UserPrivilege.SystemSettings.View)
                {
                    barItem_System_Company.IsEnabled = true;
                    barItem_System_Optimization.IsEnabled = true;
                    barItem_System_Interface.IsEnabled = true;
                    barItem_System_RealTimeRefresh.IsEnabled = true;
                    barItem_System_ModuleSetting.IsEnabled = true;
                    barItem_System_LogSetting.IsEnabled = true;
                    barItem_System_LanguageSettings.IsEnabled = true;
                    barItem_System_AutoExecutionSettings.IsEnabled = true;
                    barItem_System_ZoneSettings.IsEnabled = true;
                    barItem_System_SMTPSettings.IsEnabled = true;
                    barItem_System_UserDefineFunctionKey.IsEnabled = true;
                    barItem_System_AccessRightLevel.IsEnabled = true;
                    barItem_System_Conversion.IsEnabled = true;
                    barItem_System_ShiftPattern.IsEnabled = true;
                    barItem_System_ExportImportWelbeRix.IsEnabled = true;
                    barItem_System_Tune.IsEnabled = true;
                    barItem_System_GoogleAppSetting.IsEnabled = true;
                }
                else
                {
                    barItem_System_Company.IsEnabled = false;
                    barItem_System_Optimization.IsEnabled = false;
                    barItem_System_Interface.IsEnabled = false;
                    barItem_System_RealTimeRefresh.IsEnabled = false;
                    barItem_System_ModuleSetting.IsEnabled = false;
                    barItem_System_LogSetting.IsEnabled = false;
                    barItem_System_LanguageSettings.IsEnabled = false;
                    barItem_System_AutoExecutionSettings.IsEnabled = false;
                    barItem_System_ZoneSettings.IsEnabled = false;
                    barItem_System_SMTPSettings.IsEnabled = false;
                    barItem_System_UserDefineFunctionKey.IsEnabled = false;
                    barItem_System_AccessRightLevel.IsEnabled = false;
                    barItem_System_Conversion.IsEnabled = false;
                    barItem_System_ShiftPattern.IsEnabled = false;
                    barItem_System_ExportImportWelbeRix.IsEnabled = false;
                    barItem_System_Tune.IsEnabled = false;
                    barItem_System_GoogleAppSetting.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                // The same logging as the door method: the failure is recorded, not shown, and the
                // item list may be left half updated.
                clsFuncs.WriteErrorLog(MethodInfo.GetCurrentMethod().DeclaringType.ToString(), MethodBase.GetCurrentMethod().Name, SystemSettings.DataBaseName, ex.Message);
            }

        }

        /// <summary>
        /// Turns off the Home, device, monitoring, team, report, user, face, analysis, mobile
        /// access, InOut report and door items. It leaves the system settings items and all page
        /// group visibility alone. The empty catch means one failing item stops the sequence
        /// silently, and the items after it keep their previous state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DisableAllBarItem()
        {
            try
            {
                #region Bar Item

                #region Home

                // The order inside each group does not matter, since every assignment is
                // independent and sets false.
                barItem_Home_DeleteOldLogs.IsEnabled = false;
                barImportFromWDMS.IsEnabled = false;
                barItem_Home_ExportTimeAttendance.IsEnabled = false;
                barItem_Home_ImportTimeAttendance.IsEnabled = false;
                barItem_Home_ExportDevice.IsEnabled = false;
                barItem_Home_ImportUser.IsEnabled = false;
                barItem_Home_ExportUser.IsEnabled = false;
                // Device
                barDeviceEnable.IsEnabled = false;
                barDeviceDisable.IsEnabled = false;
                barDeviceExportDeviceInfo.IsEnabled = false;
                barDeviceBatchUpdateDevice.IsEnabled = false;
                barDeviceCommandQueue.IsEnabled = false;
                barDeviceSearch.IsEnabled = false;
                barDeviceUploadTA.IsEnabled = false;

                // The monitoring filter, pause, clear and log items are all switched off here, so
                // a caller re-enabling monitoring must set each of them back.
                barItem_Monitoring_FilterOn.IsEnabled = false;
                barItem_Monitoring_FilterOff.IsEnabled = false;
                barItem_Monitoring_FilterClear.IsEnabled = false;
                barItem_Monitoring_FilterSetting.IsEnabled = false;
                barItem_Monitoring_Sensor.IsEnabled = false;
                barItem_Monitoring_PauseOff.IsEnabled = false;
                barItem_Monitoring_PauseOn.IsEnabled = false;
                barItem_Monitoring_Clear.IsEnabled = false;
                barItem_Monitoring_TruncateLogger.IsEnabled = false;
                barItem_Monitoring_IsSensorLog.IsEnabled = false;
                barItem_Monitoring_ShowUnlockToolStripMenuItem.IsEnabled = false;

                barItem_Monitoring_SeeHideLog.IsEnabled = false;
                barItem_Monitoring_RealTime.IsEnabled = false;
                barItem_Monitoring_Report.IsEnabled = false;
                barItem_Monitoring_EventGroup.IsEnabled = false;
                barItem_Monitoring_Email.IsEnabled = false;
                barItem_Monitoring_FilterEventGroup.IsEnabled = false;
                barItem_Monitoring_Refresh.IsEnabled = false;
                barItem_Monitoring_VisualMaps.IsEnabled = false;
                barItem_Monitoring_UnlockDevice.IsEnabled = false;
                #endregion

                #region Team
                barItem_Team_DailyView.IsEnabled = false;
                barItem_Team_Add.IsEnabled = false;
                barItem_Team_Modify.IsEnabled = false;
                barItem_Team_Delete.IsEnabled = false;
                barItem_Team_Grouping.IsEnabled = false;

                barItem_Team_View_Shift.IsEnabled = false;
                barItem_Team_View_Pattern.IsEnabled = false;
                #endregion

                #region Report
                barItem_Report_Summary.IsEnabled = false;
                barItem_Report_Detail.IsEnabled = false;
                barItem_Report_Transaction.IsEnabled = false;
                barItem_Report_Exception.IsEnabled = false;
                barItem_Report_Missed.IsEnabled = false;
                barItem_Report_Other.IsEnabled = false;
                barItem_Report_FaceDevice.IsEnabled = false;
                #endregion

                #region User

                barUserNew.IsEnabled = false;
                barUserDeleteSingleUser.IsEnabled = false;
                barItem_Card_Register_Header.IsEnabled = false;
                barUserMove.IsEnabled = false;
                barUserExport.IsEnabled = false;
                barUserUpload.IsEnabled = false;
                barUserUploadUserCloud.IsEnabled = false;
                barUserReThumbnail.IsEnabled = false;
                barUserCardManager.IsEnabled = false;
                barUserSearch.IsEnabled = false;
                barUserReportUsage.IsEnabled = false;


                //Face
                barItem_User_Face.IsEnabled = false;
                barItem_User_FaceRegister.IsEnabled = false;
                barItem_User_FaceUpload.IsEnabled = false;
                barItem_User_FaceUpload_All.IsEnabled = false;

                #endregion

                #region Analysis
                barItem_Analysis_AttendanceLog.IsEnabled = false;
                barItem_Analysis_MonthlyLeaveAdmin.IsEnabled = false;
                barItem_Analysis_LeaveSummary.IsEnabled = false;
                barItem_Analysis_CasualLeave.IsEnabled = false;
                barItem_Analysis_FingerTemplateAnalysis.IsEnabled = false;
                barItem_Analysis_Customise.IsEnabled = false;
                #endregion

                //手機告警
                barMobile_Access.IsEnabled = false;

                #region Wizard

                #region InOut
                barItem_Report_InOut_CurrentLog.IsEnabled = false;
                barItem_Report_InOut_CurrentLogManual.IsEnabled = false;
                barItem_Report_InOut_CurrentLogHazard.IsEnabled = false;
                barItem_Report_InOut_CurrentLogSetting.IsEnabled = false;
                barItem_Report_InOut_AllLog.IsEnabled = false;
                barItem_Report_InOut_CurrentLogWithArm.IsEnabled = false;
                #endregion

                #endregion

                #region BarItem_Door
                barDoorType_New.IsEnabled = false;
                barDoorType_ParameterSettings.IsEnabled = false;
                barDoorType_EFFSettings.IsEnabled = false;
                barDoorTypesCardsBy.IsEnabled = false;
                barUserDoorMovementSettings.IsEnabled = false;
                barDoorMobileAccess_Authorised.IsEnabled = false;
                barDoorMobileAccess_AppSettings.IsEnabled = false;

                barInOut_ReportMismatchLoss.IsEnabled = false;

                // These are the same four buttons the door status method enables. Calling this
                // method after it undoes that work, so the door status method has to run
                // afterwards for a door selection to show its buttons.
                barItem_Monitor_RemoteOpenDoor.IsEnabled = false;
                barItem_Monitor_RemoteCloseDoor.IsEnabled = false;
                barButtonItem_Monitoring_DoorAlarmReset.IsEnabled = false;
                barItem_Monitor_Live.IsEnabled = false;
                barItem_Monitoring_RemoteDeviceReboot.IsEnabled = false;

                BarItemWizard_NewDoor.IsEnabled = false;

                #endregion

                #endregion
            }
            catch
            {
            }

        }

        /// <summary>
        /// Turns off only the items that belong to one module. INOUT covers the user face,
        /// analysis, mobile access and device cloud items, and MOBILE covers the door type and
        /// InOut report items. Any other value falls back to turning off everything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DisableAllBarItemByModules(string module)
        {
            try
            {
                #region Bar Item

                switch (module)
                {
                    // barDeviceCloud is switched off only in this branch; DisableAllBarItem never
                    // touches it.
                    case Module_Name.INOUT:

                        #region 通行

                        #region User

                        barUserReThumbnail.IsEnabled = false;
                        barUserCardManager.IsEnabled = false;
                        barUserSearch.IsEnabled = false;
                        barUserReportUsage.IsEnabled = false;


                        //Face
                        barItem_User_Face.IsEnabled = false;
                        barItem_User_FaceRegister.IsEnabled = false;
                        barItem_User_FaceUpload.IsEnabled = false;
                        barItem_User_FaceUpload_All.IsEnabled = false;


                        #endregion

                        #region Analysis
                        barItem_Analysis_AttendanceLog.IsEnabled = false;
                        barItem_Analysis_MonthlyLeaveAdmin.IsEnabled = false;
                        barItem_Analysis_LeaveSummary.IsEnabled = false;
                        barItem_Analysis_CasualLeave.IsEnabled = false;
                        barItem_Analysis_FingerTemplateAnalysis.IsEnabled = false;
                        barItem_Analysis_Customise.IsEnabled = false;
                        #endregion

                        barMobile_Access.IsEnabled = false;
                        barDeviceCloud.IsEnabled = false;

                        #endregion

                        break;

                    // Unlike INOUT, this branch leaves the user and analysis items alone and only
                    // covers door type, mobile authorisation and InOut reporting items.
                    case Module_Name.MOBILE:


                        #region 手機告警

                        barDoorType_New.IsEnabled = false;
                        barDoorMobileAccess_Authorised.IsEnabled = false;

                        #region Wizard

                        #region InOut

                        barItem_Report_InOut_CurrentLog.IsEnabled = false;
                        barItem_Report_InOut_CurrentLogManual.IsEnabled = false;
                        barItem_Report_InOut_CurrentLogHazard.IsEnabled = false;
                        barItem_Report_InOut_CurrentLogSetting.IsEnabled = false;
                        barItem_Report_InOut_AllLog.IsEnabled = false;
                        barItem_Report_InOut_CurrentLogWithArm.IsEnabled = false;
                        #endregion

                        #endregion

                        barDoorType_ParameterSettings.IsEnabled = false;
                        barDoorType_EFFSettings.IsEnabled = false;
                        barDoorTypesCardsBy.IsEnabled = false;
                        barUserDoorMovementSettings.IsEnabled = false;
                        barDoorMobileAccess_AppSettings.IsEnabled = false;

                        barInOut_ReportMismatchLoss.IsEnabled = false;
                        #endregion
                        break;

                    default:
                        // A null or unrecognised module string lands here, because a string switch
                        // with no matching case, including null, takes the default label.
                        DisableAllBarItem();
                        break;

                }


                #endregion
            }
            catch
            {
            }

        }

        /// <summary>
        /// A device node shows the license, TA, InOut, map, face device and C2 groups and hides
        /// company, mobile, home and setting. Any other node does the reverse. The command queue
        /// group is hidden first in both cases.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowDeviceZoneRibbonPageGroup(bool isDeviceNode)
        {
            rpgLICENSES.IsVisible = isDeviceNode;   
            //License Key
            rpgTA.IsVisible = isDeviceNode;          //出勤
            rpgInOut.IsVisible = isDeviceNode;      //通行
            rpgMap.IsVisible = isDeviceNode;         //地圖
            rpgFaceDevice.IsVisible = isDeviceNode;          //人臉
            rpgC2.IsVisible = isDeviceNode;             //C2
            //
            rpgCompany.IsVisible = !isDeviceNode;        //公司
            rpgMobile.IsVisible =  !isDeviceNode;        //手機
            rpgHome.IsVisible = !isDeviceNode;           //Home
            rpgSetting.IsVisible = !isDeviceNode;        //設定
            // The command queue group is hidden unconditionally so a non-device node never keeps
            // it from an earlier selection.
            rpgDevice_CommandQueue.IsVisible = false;

            if (isDeviceNode)
            {
                // For a device node the queue group may still stay hidden, since
                // ShowDeviceCommandQueue applies its own device-count and cloud checks.
                ShowDeviceCommandQueue();
            }
        }

        /// <summary>
        /// Each call queries the stored login rows twice. The export group follows only the time
        /// attendance login, while the cloud user upload item appears when either the time
        /// attendance or the visitor management login is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowCloudZoneRibbonPageGroup()
        {
            bool isTAVisible = ShowTABarItem();
            bool isVMSVisible = ShowVMSBarItem();
            rpgDevice_Export.IsVisible = isTAVisible;//cloud下
            barUserUploadUserCloud.IsVisible = (isTAVisible || isVMSVisible);//cloud下
        }

        /// <summary>
        /// Only the map info group depends on the visual map flag; all other groups keep their
        /// current visibility.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowRealTimeMonitoringRibbonPageGroup(bool isVisualMap)
        {
            rpgMapInfo.IsVisible = isVisualMap;
        }

        /// <summary>Does it on the main window (the bar items are the window's).</summary>
        public static void ShowDeviceCommandQueue()
        {
            (Application.Current.MainWindow as MainWindow).ShowDeviceCommandQueue_OfWindow();
        }

        /// <summary>
        /// The queue group and button are both shown only when at least one device row exists and
        /// the software type is not Cloud. A cloud install with five devices hides them, and a
        /// local install with no devices hides them too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowDeviceCommandQueue_OfWindow()
        {
            bool isCloud = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Cloud;
            // The full device table is loaded just to test whether it has any rows, so this costs
            // a database read on every call.
            bool hasDevice = Function.GetDeviceIngressusAll().Rows.Count > 0;
            rpgDevice_CommandQueue.IsVisible = hasDevice && !isCloud;
            barDeviceCommandQueue.IsEnabled = hasDevice && !isCloud;
        }

        /// <summary>
        /// Returns true only when the first stored time attendance row has a non-empty server and a
        /// non-empty port. Rows after the first are ignored. A DBNull value turns into an empty
        /// string through ToString, so an unset column counts as missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowTABarItem()
        {
            using (DataTable dtWebsterInfo = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
            {
                if (dtWebsterInfo.Rows.Count > 0)
                {
                    // Example: server filled and port empty gives false, and the cloud export
                    // group stays hidden.
                    return dtWebsterInfo.Rows[0]["sServer"].ToString() != string.Empty && dtWebsterInfo.Rows[0]["iPort"].ToString() != string.Empty;
                }
                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowVMSBarItem()
        {
            // Visitor management needs only a server value in the first row; unlike time
            // attendance, the port is not checked.
            using (DataTable dtWebsterInfo = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
            {
                if (dtWebsterInfo.Rows.Count > 0)
                {
                    return dtWebsterInfo.Rows[0]["sServer"].ToString() != string.Empty;
                }
                return false;
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowWdmsBarItem()
        {
            // The WDMS login counts as set only when all four columns, url, appId, userId and
            // userPass, are non-empty in the first row. Any one blank column makes it false.
            using (DataTable dtWebsterInfo = Function.GetWDMSLogin())
            {
                if (dtWebsterInfo.Rows.Count > 0)
                {
                    return dtWebsterInfo.Rows[0]["url"].ToString() != string.Empty && dtWebsterInfo.Rows[0]["appId"].ToString() != string.Empty && dtWebsterInfo.Rows[0]["userId"].ToString() != string.Empty && dtWebsterInfo.Rows[0]["userPass"].ToString() != string.Empty;
                }
                return false;
            }

        }

        /// <summary>
        /// Marks the database connection as changed. The guard methods below then return true for
        /// as long as the flag stays set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Client_ChangeDB()
        {
            SystemSettings.IsServerDBChange = true;
        }

        /// <summary>
        /// Marks the server configuration as changed, which the guards check before the database
        /// flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Client_ChangeServerConfig()
        {
            SystemSettings.IsServerConfigChange = true;
        }

        /// <summary>
        /// Checks in a fixed order: backup or restore in progress, configuration change, database
        /// change, then no logged-in user, where SystemUserID is 0. The first match shows its
        /// message and returns true. If the configuration flag is set and no user is logged in,
        /// only the configuration message appears.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServerConfigurationChange()
        {
            if (isInBackupRestoreProcess)
            {
                // The message text goes through PopulateMultilangual before display, like the
                // other guard messages here.
                ShowMessageBox(clsFuncs.PopulateMultilangual("ข้อมูลกำลังอัปเดต กรุณาเลือกทำรายการใหม่อีกครั้ง"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);

                return true;
            }
            else if (SystemSettings.IsServerConfigChange)
            {
                ShowMessageBox(clsFuncs.PopulateMultilangual("Configuration"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }
            else if (SystemSettings.IsServerDBChange)
            {
                ShowMessageBox(clsFuncs.PopulateMultilangual("Database Connection"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand);
                return true;
            }
            else if (SystemSettings.SystemUserID == 0)
            {
                // A SystemUserID of 0 is treated as no one logged in, and this check is reached
                // only when none of the change flags is set.
                ShowMessageBox(clsFuncs.PopulateMultilangual("Please Login User to System"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInEditState()
        {
            // While an edit is unsaved, the caller is told to stop and the user is warned to save
            // before changing the tree node.
            if (SystemSettings.IsEditState)
            {
                ShowMessageBox(strTreeViewChangeNodeBeforeSave, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the same two change flags without showing any message. Unlike
        /// IsServerConfigurationChange, it ignores the backup or restore state and the logged-in
        /// user.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServerConfigurationChange_NoMessageBox()
        {
            if (SystemSettings.IsServerConfigChange)
            {
                return true;
            }
            else if (SystemSettings.IsServerDBChange)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the caller should stop because the user is not logged in or has been
        /// logged off. An exception also returns true, which blocks the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsClientLogOff()
        {
            try
            {
                // When no one is logged in, the login screen decides the result. If it returns
                // false, the idle counter starts again from 0.
                if (blIsNotLogin)
                {
                    if (ShowLoginScreen() == false)
                    {
                        iClientIdleSec = 0;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // A logoff time of 0 or less turns off automatic logoff, and the method
                    // returns false.
                    if (icLogoffTime > 0)
                    {
                        // With a limit of 300 seconds, an idle count of 299 resets the counter to
                        // 0 and returns false, while 300 logs the user off with code 2 and shows
                        // the login screen. Every call below the limit resets the counter, so each
                        // call counts as activity.
                        if (iClientIdleSec >= icLogoffTime)
                        {
                            UserLogOff(2);
                            return ShowLoginScreen();
                        }
                        else
                        {
                            iClientIdleSec = 0;
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            catch
            {
                return true;
            }

        }

        /// <summary>
        /// Only the NV module checks doors. It returns false with a warning when some door has no
        /// device, and returns true in any other module or when the check throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAllDoorHaveDevices()
        {
            #region door
            try
            {
                if (SystemSettings.ModuleName == "NV")
                {
                    // The per-door check lives in clsFuncs; this method only turns its answer into
                    // a message.
                    if (clsFuncs.IsAllDoorHaveDevices())
                    {
                        return true;
                    }
                    else
                    {
                        ShowMessageBox(som14TabFormCtrl, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Sets IsDeviceActivated to true once at least one device exists. Nothing here sets it to
        /// false, so a later call with no devices leaves an earlier true in place. Exceptions are
        /// ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EnableModules_HasDevice()
        {
            try
            {
                if (clsFuncs.HasAtLeastOneDevice())
                {
                    IngressLib.SystemSettings.IsDeviceActivated = true;
                    return;

                }
                return;
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// The setup wizard and migration menu entries follow their own privileges. The ternaries
        /// give the same value as the flags themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void EnableApplicationMenu_QuickSetupWizard()
        {
            try
            {
                this.bsiSetupWizard.IsVisible = (AppLib.IngressLib.UserPrivilege.QuickSetupWizard ? true : false);
                this.bsiMigration.IsVisible = (AppLib.IngressLib.UserPrivilege.MigrationWizard ? true : false);
                return;
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Reapplies the date and time format to the monitoring panel, both map views of the
        /// monitor management object and every open popup visual map. Objects not yet created are
        /// skipped by the null checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RefreshGridDateTimeFormat()
        {
            try
            {
                if (pnlMonitoring != null)
                {
                    pnlMonitoring.RefreshGridDateTimeFormat();
                }

                if (objMonitorManagement != null)
                {
                    if (objMonitorManagement.mapGp != null)
                    {
                        objMonitorManagement.mapGp.RefreshGridDateTimeFormat();
                    }

                    if (objMonitorManagement.map != null)
                    {
                        objMonitorManagement.map.RefreshGridDateTimeFormat();
                    }
                }

                // Any exception, including one from a popup in the list, ends the loop through the
                // empty catch, so popups after it keep the old format.
                foreach (PopupVisualMap _frmPopupVisialMap in gTempListOfVisualMapForm)
                {
                    _frmPopupVisialMap.RefreshGridDateTimeFormat();
                }

            }
            catch
            {
            }
        }
    }
}
