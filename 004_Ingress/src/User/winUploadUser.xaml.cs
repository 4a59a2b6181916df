/*
 * Shows an ExportToDevice control for a user table and holds helpers that push user data to one
 * access-control device. Each helper has the same steps. It builds command strings through
 * AppLib.core.Client calls. It then asks the server to run the device's queued commands via
 * MainWindow.SendCommandToServer. Last, it reads clsSQL.ClientCmd_GetStatus until the status is no
 * longer 1 and compares the error code from ClientCmd_GetErrorCode with a fixed value. The helpers
 * cover user info, cards, fingerprints, time zones with authorizations, and access rights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using DevExpress.Xpf.Core;

using AppLib;
using AppLib.core;
using AppLib.lib;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        #region --- INIT ---
        /// <summary>
        /// Created by LoadUI and placed in stackPanel1; it is given dTableData only when that table
        /// has rows.
        /// </summary>
        private ExportToDevice exportToDevice;

        private int nCurrent = 0;
        private string sValue1 = string.Empty;
        private string sValue2 = string.Empty;
        private bool bValue = false;
       
        /// <summary>
        /// This form leaves dTableData as the empty table from its initializer, so LoadUI builds
        /// ExportToDevice without data.
        /// </summary>
        public winUploadUser()
        {
            InitializeComponent();
            // Points bindings in this window's markup at the shared main window object rather than
            // at this window.
            DataContext = MainWindow.objMainWindow;
            SetLanguage();
        }
        public winUploadUser(DataTable dTable)
        {
            InitializeComponent();            
            DataContext = MainWindow.objMainWindow;
            // Stored only for LoadUI; nothing reads it earlier, so LoadUI must run after
            // construction for these rows to appear.
            dTableData = dTable;
            SetLanguage();
        }

        /// <summary>
        /// Sets the window title and button captions by passing the Vietnamese source text through
        /// clsFuncs.PopulateMultilangual.
        /// </summary>
        private void SetLanguage()
        {           

            btnErrorLog.Content = clsFuncs.PopulateMultilangual("Lỗi đồng bộ = ");
            Title = clsFuncs.PopulateMultilangual("Thông tin truyền lên thiết bị");
            btnAddToScheduler.Content = clsFuncs.PopulateMultilangual("Đưa vào lịch");
            btnUpload.Content = clsFuncs.PopulateMultilangual("Upload");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Hủy");
        }
        #endregion --- INIT ---

        #region --- BIẾN MODULE ---
        /// <summary>
        /// Shared between UploadUserInfo's polling loop and its timer callback; UploadUserInfo
        /// clears it before each poll.
        /// </summary>
        private bool timeout = false;
        private bool bState1 = false;
        private bool bState2 = false;
        private bool bState3 = false;
        private bool bState4 = false;
        private bool bState5 = false;
        private bool bState6 = false;
        private bool bState7 = false;
        private bool bState8 = false;
        private bool bState9 = false;
        /// <summary>
        /// Starts as an empty table so LoadUI's row check works after the parameterless
        /// constructor; the other constructor may replace it with null, which LoadUI also handles.
        /// </summary>
        private DataTable dTableData = new DataTable();
        private StringBuilder sbText = new StringBuilder();

        private int nCount1;
        private int nCount2;
        private int nCount3;
        private int nCount4;
        private int nCount5;
        private int nCount6;
        private int nCount7;
        private int nCount8;
        private int nCount9;
        private int nCount10;
        private int nCount11;
        private int nCount12;
        private int nCount13;
        private int nCount14;
        #endregion --- BIẾN MODULE ---

        /// <summary>
        /// Neither constructor calls this; each call adds one more ExportToDevice to stackPanel1,
        /// so calling it twice shows two controls.
        /// </summary>
        public void LoadUI()
        {
            // A null or row-less table falls through to the parameterless ExportToDevice.
            if (dTableData != null && dTableData.Rows.Count > 0)
            {
                exportToDevice = new ExportToDevice(dTableData);
                stackPanel1.Children.Add(exportToDevice);
            }
            else
            {
                exportToDevice = new ExportToDevice();
                stackPanel1.Children.Add(exportToDevice);
            }
        }

        #region T
        //*Thread upload user_info đến device
        private bool UploadUserInfo(List<ObjUserInfo> _user, int _nDeviceID)
        {
            bool b = false;
            int check = 1;
            // rCmd starts from a fixed value, and each non-empty item below overwrites it. After
            // the loop it holds only the value from the last Client_SetUserInfo call, and only
            // that value's status and error are checked.
            string rCmd = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587818);
            List<string> rList = clsFuncs.Controller_GetUserInfoFromDataTable(_user);
            foreach (string item in rList)
            {
                if (item != string.Empty) rCmd = AppLib.core.Client.Client_SetUserInfo(_nDeviceID, item);
            }
            // If every item was empty, rCmd still holds its starting value and this comparison
            // alone decides whether anything is sent.
            if (rCmd != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587824))
            {
                //Thực thi lệnh ở client
                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(_nDeviceID.ToString()));
                System.Timers.Timer myTimer = new System.Timers.Timer();
                myTimer.Interval = 10000;
                myTimer.Elapsed -= new ElapsedEventHandler(TmrDelay_Elapsed);
                myTimer.Elapsed += new ElapsedEventHandler(TmrDelay_Elapsed);
                myTimer.Start();
                // Cleared after Start so a flag left true by an earlier call cannot end this poll
                // at once.
                timeout = false;

                // Polls without a pause until the command leaves state 1 or the 10 second timer
                // sets timeout; TmrDelay_Elapsed runs on a thread-pool thread, so the loop sees the
                // flag only from a later read.
                while (check == 1)
                {
                    check = clsSQL.ClientCmd_GetStatus(rCmd);
                    if (timeout == true)
                    {
                        break;
                    }
                }
                // Stopping and disposing here keeps this timer from firing after the method
                // returns.
                myTimer.Stop();
                myTimer.Dispose();
                string error = clsSQL.ClientCmd_GetErrorCode(rCmd);
                // Success needs status 0 and the expected error code; a timeout leaves check at 1,
                // so the method returns false.
                if (check == 0 && error == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587830))
                {
                    return true;
                }
                else return false;
            }
            else return b;
        }

        //*Thread upload user_card đến device
        private bool UploadUserCard(List<ObjUserInfo> _user, int _nDeviceID)
        {
            bool b = false;
            int check = 1;
            // Same pattern as UploadUserInfo but for card numbers, and card items also go through
            // Client_SetUserInfo; only the last returned value is kept.
            string rCmd = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587836);
            List<string> rList = clsFuncs.Controller_GetCardNumberFromDataTable(_user);
            foreach (string item in rList)
            {
                if (item != string.Empty) rCmd = AppLib.core.Client.Client_SetUserInfo(_nDeviceID, item);
            }
            if (rCmd != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587842))
            {
                ///// Thực thi lệnh ở client
                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(_nDeviceID.ToString()));
                // Reads status once per second with no time limit, so it returns only after the
                // status changes from 1.
                while (check == 1)
                {
                    check = AppLib.lib.clsSQL.ClientCmd_GetStatus(rCmd);
                    System.Threading.Thread.Sleep(1000);
                }
                string error = clsSQL.ClientCmd_GetErrorCode(rCmd);
                if (check == 0 && error == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587848))
                {
                    return true;
                }
                else return false;
            }
            else return b;
        }

        //*Thread upload user_fp đến device
        private bool UploadUserFP(List<ObjUserInfo> _user, int _nDeviceID, string fpVer)
        {
            int check = 1;
            List<string> rList = clsFuncs.Controller_GetUserFPFromDataTable(_user);
            string rCmd = "";
            int iCount = rList.Count;

            // An empty fingerprint list returns true without sending or polling anything.
            if (rList.Count > 0)
            {
                foreach (string item in rList)
                {
                    // Appends each command result and then a separator constant, building one list
                    // of all fingerprint commands for the device.
                    rCmd = rCmd + AppLib.core.Client.Client_SetUserFP(_nDeviceID, item) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587854);
                }

                // Drops the last character before the split on commas; the last element of arrCmd
                // is then polled for the whole set.
                rCmd = rCmd != string.Empty ? rCmd.Remove(rCmd.Length - 1) : rCmd;
                string[] arrCmd = rCmd.Split(',');

                if (rCmd != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587860) && rCmd != "")
                {
                    ///// Thực thi lệnh ở client
                    MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(_nDeviceID.ToString()));
                }
                while (check == 1)
                {
                    check = AppLib.lib.clsSQL.ClientCmd_GetStatus(arrCmd[arrCmd.Length - 1]);
                }
                string error = AppLib.lib.clsSQL.ClientCmd_GetErrorCode(arrCmd[arrCmd.Length - 1]);
                // Unlike the other upload methods, success here depends only on the error code,
                // not on check being 0.
                if (error == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587866))
                {
                    return true;
                }
                else return false;
            }
            else return true;
        }

        //*Thread upload timeaccess đến device
        private void UploadTimeAccess(List<ObjUserInfo> _user, int _nDeviceID)
        {
            // Sends the time zone table and then four groups of user authorizations, and returns
            // nothing, so callers cannot see the outcome.
            int check = 1;
            string rcmd = string.Empty;
            string rCmd = string.Empty;

            rcmd = AppLib.lib.clsFuncs.Controller_GetAllTimeAccess();
            // rCmd begins with a single timezone command built from all data that
            // Controller_GetAllTimeAccess returns.
            rCmd += AppLib.core.Client.Client_SetTimezone(_nDeviceID, rcmd);
            // The same query runs four times with different selector constants and the argument
            // 100; each entry is appended after a separator constant, so rCmd grows as one joined
            // list.
            List<string> rList = clsFuncs.Controller_GetUserAuthorizeFromDataTable(_user, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587872), 100);
            foreach (string item in rList) rCmd = rCmd + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587878) + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, item);
            List<string> rList1 = clsFuncs.Controller_GetUserAuthorizeFromDataTable(_user, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587884), 100);
            foreach (string item in rList1) rCmd = rCmd + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587890) + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, item);
            List<string> rList2 = clsFuncs.Controller_GetUserAuthorizeFromDataTable(_user, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587896), 100);
            foreach (string item in rList2) rCmd = rCmd + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587902) + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, item);
            List<string> rList3 = clsFuncs.Controller_GetUserAuthorizeFromDataTable(_user, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587908), 100);
            foreach (string item in rList3) rCmd = rCmd + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587914) + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, item);

            // Only the last element, the final authorization command or the timezone command when
            // all four lists are empty, is polled below.
            string[] arrCmd = rCmd.Split(',');
            if (rCmd != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587920))
            {
                ///// Thực thi lệnh ở client
                MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(_nDeviceID.ToString()));
            }
            while (check == 1)
            {
                check = AppLib.lib.clsSQL.ClientCmd_GetStatus(arrCmd[arrCmd.Length - 1]);
            }
        }

        //*Thread upload access đến device
        private bool UploadAccess(List<ObjUserInfo> _user, int _nDeviceID, DataTable dTableAccess)
        {

            int check = 1;
            // nCount is 1 before the first entry of each batch, which is how the first entry skips
            // the separator.
            int nCount = 1;
            string rCmd = string.Empty;
            string rCmdTemp = string.Empty;
            // error keeps this starting value when no command is built, so with no matching rows
            // the result comes only from comparing it at the end.
            string error = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587926);
            foreach (ObjUserInfo item in _user)
            {
                // Filters dTableAccess by an expression built from the user's sAccGroup and the
                // device id, joined with fixed fragments.
                DataRow[] result = dTableAccess.Select(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587932) + item.sAccGroup + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(587960) + _nDeviceID.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588000));
                for (int i = 0; i < result.Length; i++)
                {
                    // Each entry is built from the user id and two columns of the matched row;
                    // only the first entry of a batch has no leading separator.
                    if (nCount == 1) rCmd += AppLib.lib.clsFuncs.Controller_GetUserAuthorizeFromDataTable(item.sUserID, result[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588006)].ToString(), AppLib.lib.clsCommon.ToInt(result[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588042)]));
                    else rCmd += Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588064) + AppLib.lib.clsFuncs.Controller_GetUserAuthorizeFromDataTable(item.sUserID, result[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588072)].ToString(), AppLib.lib.clsCommon.ToInt(result[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588108)]));
                    nCount++;
                }
                // The size check runs once per user, after all of that user's rows are added, so a
                // batch can exceed 500 entries. For example, at nCount 499 (498 entries) a user
                // with 3 rows brings nCount to 502, and the flush wraps 501 entries.
                if (nCount > 500)
                {
                    nCount = 1;
                    // Entries are joined with leading separators, so only a trailing comma, if one
                    // is present, is dropped before wrapping the batch to keep the command from
                    // ending in an empty item.
                    if (rCmd.EndsWith(",")) rCmd = rCmd.Remove(rCmd.Length - 1, 1);//Remove Last comma
                    // Each full batch becomes one Client_SetUserAuthorize command, appended to
                    // rCmdTemp with a trailing separator constant.
                    rCmdTemp = rCmdTemp + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, rCmd) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588130);
                    rCmd = string.Empty;
                }
            }

            // Wraps the last partial batch that the size check did not flush.
            if (rCmd != string.Empty)
            {
                rCmdTemp = rCmdTemp + AppLib.core.Client.Client_SetUserAuthorize(_nDeviceID, rCmd) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588136);
            }

            if (rCmdTemp != string.Empty)
            {
                rCmdTemp = rCmdTemp.Remove(rCmdTemp.Length - 1, 1);//Loại bỏ dấu phẩy cuối
                // Only the last command in rCmdTemp is polled, so the status and error reflect the
                // final batch.
                string[] arrCmd = rCmdTemp.Split(',');

                if (rCmdTemp != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588142))
                {
                    ///// Thực thi lệnh ở client
                    MainWindow.SendCommandToServer(AppLib.core.Client.Client_ProcessIngressusCommand(_nDeviceID.ToString()));
                }
                while (check == 1)
                {
                    check = AppLib.lib.clsSQL.ClientCmd_GetStatus(arrCmd[arrCmd.Length - 1]);
                }
                error = AppLib.lib.clsSQL.ClientCmd_GetErrorCode(arrCmd[arrCmd.Length - 1]);
            }
            // Success depends only on the error code; check is not compared with 0 here.
            if (error == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(588148))
            {
                return true;
            }
            else return false;
        }
        #endregion T
    }
}
