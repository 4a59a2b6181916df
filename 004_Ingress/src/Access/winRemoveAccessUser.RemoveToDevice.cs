/*
 * Pushes access-control data to a door controller: timezones, holidays, user cards, fingerprints
 * and per-door authorizations. Update_RemoveToDevice and UpdateToDevice build command IDs with the
 * Client helpers and filter users through a copy of the source table's columns. They then track
 * the commands through clsSQL status queries. The first joins everything into one string sent once
 * through MainWindow.SendCommandToServer, and the second waits on batches with awaited delays.
 * Both can first call the command-based getUser overload so that cards already on the controller
 * are skipped. The zkemkeeper helpers instead write through a live SDK object and handle and
 * report through a ref flag, and GetAllDoorList reads the checked rows of the window's grid.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.core;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Threading;
using AppLib.IngressLib;
using System.Linq;
using System.Threading.Tasks;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser : DXWindow
    {
        /// <summary>
        /// Builds one joined command string for one device from the given tables, sends it in a
        /// single call, and then checks the status of one saved command per stage while showing
        /// progress text. When _options[0] is true, cards already present on the controller are
        /// skipped. When _options[1] is false, the timezone, door-timezone and holiday commands are
        /// added at the front. Each row of myRow adds one authorization pass over the filtered
        /// users.
        /// </summary>
        private void Update_RemoveToDevice(DeviceInfo device, DataRow[] myRow, AccessDetails adth, DataTable dt_TZ, DataTable dtMSC, DataTable dtWPC, DataTable dtWPD, DataTable dtWPW, DataTable dtWPM, DataTable dtDays, List<bool> _options, ref int retValue)
        {
            DataTable dt = new DataTable();
            string _status = string.Empty;
            bool blnFound;
            try
            {
                string s = "";
                string _cmd = "";
                int nReturnBatchStatus = 1;
                var _cmd1 = "";
                
                // Getting new timezone settings and upload to controller
                if (_options[0])
                {
                    // Reads the user IDs now stored on the controller into dt, which has one
                    // UserID column, so the loop below can skip them; _status also collects those
                    // IDs, each prefixed with a comma.
                    dt = getUser(device.DeviceID, ref _status);
                }

                if (_options[1] == false)
                {
                    // The timezone command is built from dtWPW and kept in _cmd1 so its status can
                    // be checked after the send; it is followed by the door active-timezone
                    // command, and each is trailed by ",1" in the joined string.
                    s = AppLib.lib.clsFuncs.Controller_GetTimeZoneFromDataTable(dtWPW);
                    _cmd1 = Client.Client_SetTimezone(device.DeviceID, s);
                    // When _options[1] is true this assignment is skipped and _cmd starts empty,
                    // so the joined string begins with the card commands.
                    _cmd = _cmd1 + "," + Client.Client_UpdateDoorDetails_SetDoorActiveTimezone(device.DeviceID) + ",1";
                }

                // retrieved all holiday from database
                // upload to controller
                s = "";
                var _cmd2 = "";
                if (_options[1] == false)
                {
                    // Holidays come from dtDays; _cmd2 keeps this command on its own for the later
                    // status check.
                    s = AppLib.lib.clsFuncs.Controller_GetHolidayFromDataTable(dtDays);
                    _cmd2 = Client.Client_SetHoliday(device.DeviceID, s);
                    _cmd += _cmd2 + ",1";
                }

                // retrieved user's card number from database
                // upload to controller
                s = "";
                var _cmd4 = "";
                var _cmd6 = "";
                DataTable dt1 = new DataTable();
                // Clone copies only the columns of dt_TZ, so dt1 starts empty and ends up holding
                // just the users that pass the filter below; the card, fingerprint and
                // authorization builders all read dt1.
                dt1 = dt_TZ.Clone();

                foreach (DataRow dr in dt_TZ.Rows)
                {
                    blnFound = true;
                    if (_options[0] == true)
                    {
                        DataRow[] foundRows;
                        // Apostrophes are doubled so the card ID stays one quoted literal in the
                        // DataTable filter, e.g. ab'c becomes 'ab''c'. Any match means the user
                        // already exists on the controller, and the row is left out.
                        foundRows = dt.Select("UserID  = '" + dr[ClientCmd_Field.CARDID].ToString().Replace("'", "''") + "'");
                        if (foundRows.Length != 0) blnFound = false;
                    }
                    if (blnFound == false) continue;
                    dt1.ImportRow(dr);
                }
                if (dt1.Rows.Count > 0)
                {
                    // Empty strings from the card builder are skipped. _cmd4 is overwritten on
                    // each pass, so only the last card command is kept for the status check after
                    // the send.
                    var _s = clsFuncs.Controller_GetCardNumberFromDataTable(dt1);
                    foreach (string _s1 in _s)
                    {
                        if (_s1 != string.Empty)
                        {
                            _cmd4 = Client.Client_SetUserInfo(device.DeviceID, _s1);
                            _cmd += _cmd4 + ",1";
                        }
                    }
                }
                // retrieved all user's fingerprint from database
                // upload to controller
                
                s = "";
                var _cmd5 = "";

                List<string> _sList;
                int nFPCounter = 1;

                // Fingerprint strings are built from the same filtered dt1, so users skipped above
                // get no fingerprint commands either.
                _sList = clsFuncs.Controller_GetUserFPFromDataTable(dt1);
                if (_sList.Count > 0)
                {
                    foreach (string _s1 in _sList)
                    {
                        string _cmd7 = Client.Client_SetUserFP(device.DeviceID, _s1);
                        if (nFPCounter == _sList.Count) _cmd5 = _cmd7;
                        _cmd += _cmd7 + ",1";
                    }
                }

                // retrieved user's door authorize timezone from database
                // upload to controller
                s = "";
                nFPCounter = 1;

                // Each selected row is one authorization pass: column AM picks the command
                // keyword, and column AD is passed to the batch builder as its number.
                foreach (DataRow dr in myRow)
                {
                    int nAll1 = clsCommon.ToInt(dr["AM"].ToString());
                    int nAll2 = clsCommon.ToInt(dr["AD"].ToString());
                    string sCmd8 = "USER TA";
                    // AM values 1 to 4 select "USER TA1" to "USER TA4"; any other value keeps
                    // "USER TA". For example, AM 3 with AD 2 calls the batch builder with "USER
                    // TA3" and 2.
                    switch (nAll1)
                    {
                        case 1:
                            sCmd8 = "USER TA1";
                            break;
                        case 2:
                            sCmd8 = "USER TA2";
                            break;
                        case 3:
                            sCmd8 = "USER TA3";
                            break;
                        case 4:
                            sCmd8 = "USER TA4";
                            break;
                    }
                    
                    if (dt1.Rows.Count > 0)
                    {
                        List<string> _s = clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(dt1, sCmd8, nAll2);
                        foreach (string _s1 in _s)
                        {
                            string _cmd9 = Client.Client_SetUserAuthorize(device.DeviceID, _s1);
                            // nFPCounter counts batch strings across all rows, not rows. With two
                            // rows giving one string each, the second string has counter 2, equals
                            // myRow.Length and becomes _cmd6. With more strings per row, an
                            // earlier string matches instead.
                            if (nFPCounter == myRow.Length) _cmd6 = _cmd9;
                            _cmd += _cmd9 + ",1";
                            nFPCounter++;
                        }
                    }
                }
                // Drops the final character, which is the 1 of the last ",1", so the sent string
                // ends with a comma; for example, "a,1,b,1" becomes "a,1,b,".
                _cmd = _cmd.Remove(_cmd.Length - 1);
                if (_cmd != "")
                {
                    // The whole joined string goes out in one call; the stages below only look up
                    // the status of their saved commands afterwards.
                    MainWindow.SendCommandToServer(_cmd);

                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("[지역_정보]") + " [::] " + clsFuncs.PopulateMultilangual("Processing..."), false);
                    // nReturnBatchStatus is set to 1 before each stage, so every status lookup
                    // runs exactly once; no stage waits for the status to reach zero.
                    if (nReturnBatchStatus > 0)
                    {
                        nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd1);
                    }

                    // The localized "Transfer" template has its placeholder replaced with the
                    // localized stage label, giving the finished-stage message for this device.
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Transfer [결과_목록]").Replace("[결과_목록]", clsFuncs.PopulateMultilangual("[지역_정보]")), false);

                    nReturnBatchStatus = 1;
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("[시간대_정보]") + " [::] " + clsFuncs.PopulateMultilangual("Processing..."), false);
                    if (nReturnBatchStatus > 0)
                    {
                        nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd2);
                    }
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Transfer [결과_목록]").Replace("[결과_목록]", clsFuncs.PopulateMultilangual("[시간대_정보]")), false);

                    nReturnBatchStatus = 1;
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("[사용처_정보]") + " [::] " + clsFuncs.PopulateMultilangual("Processing..."), false);
                    if (nReturnBatchStatus > 0)
                    {
                        nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd4);
                    }
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Transfer [결과_목록]").Replace("[결과_목록]", clsFuncs.PopulateMultilangual("[사용처_정보]")), false);

                    nReturnBatchStatus = 1;
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("[사용자_지문]") + " [::] " + clsFuncs.PopulateMultilangual("Processing..."), false);
                    if (nReturnBatchStatus > 0)
                    {
                        // The fingerprint status is looked up only when _cmd5 holds a command;
                        // otherwise the stage just shows its two messages.
                        if (_cmd5 != "") nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd5);
                    }
                    ShowCurrentUpdateStatus(device.DeviceName, clsFuncs.PopulateMultilangual("Transfer [결과_목록]").Replace("[결과_목록]", clsFuncs.PopulateMultilangual("[사용자_지문]")), false);

                    nReturnBatchStatus = 1;
                    if (nReturnBatchStatus > 0)
                    {
                        nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd6);
                        // The audit entry is written after the authorization status lookup,
                        // whatever value that lookup returns.
                        clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.UPLOAD_USER_AUTH.ToString(), null, device.DeviceID.ToString(), device.DeviceName, "", "", "", clsFuncs.PopulateMultilangual("Upload [사용처_권한]"));

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uploads to the device held by CS.getInstance in stages. It waits on each command or
        /// batch through status polls with awaited delays, so the calling thread is free between
        /// polls. isUploadNew skips cards already on the controller and also enables the final
        /// waits and completion messages. isUploadTSHol chooses whether the timezone or the holiday
        /// command is sent. Returns 1 when the outer try completes and -1 if an exception escapes
        /// it.
        /// </summary>
        private async Task<int> UpdateToDevice(DataTable dTableTS, string sDoorList, string sUserList, bool isUploadNew, bool isUploadTSHol)
        {
            DataTable dt = new DataTable();
            string _status = string.Empty;
            bool blnFound;
            bool _blnReturn;
            try
            {
                int nReturnBatchStatus = 1;
                string s = "";
                string _cmd;

                // Getting new timezone settings and upload to controller
                if (isUploadNew)
                {
                    // getUser here blocks with Thread.Sleep before the first await, so this part
                    // runs synchronously on the caller's thread for up to about five seconds.
                    dt = getUser(CS.getInstance.DeviceID, ref _status);
                }

                if (isUploadTSHol)
                {
                    // The timezone command is polled every 500 ms, with no retry limit, until its
                    // status is zero or negative.
                    s = AppLib.lib.clsFuncs.Controller_GetTimeZoneFromDataTable(dTableTS);
                    _cmd = Client.Client_SetTimezone(CS.getInstance.DeviceID, s);

                    int _status2 = 1;
                    while (_status2 > 0)
                    {
                        _status2 = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd);
                        await Task.Delay(500);
                    }
                }

                // retrieved all holiday from database
                // upload to controller

                s = "";
                var _cmd2 = "";
                // Holidays are sent on the opposite branch, only when isUploadTSHol is false, and
                // they come from SystemSettings.SupplementaryTable rather than from a parameter.
                if (isUploadTSHol == false)
                {
                    s = AppLib.lib.clsFuncs.Controller_GetHolidayFromDataTable(SystemSettings.SupplementaryTable);
                    _cmd2 = Client.Client_SetHoliday(CS.getInstance.DeviceID, s);

                    int _status2 = 1;
                    while (_status2 > 0)
                    {
                        _status2 = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd2);
                        await Task.Delay(500);
                    }
                }

                // retrieved user's card number from database
                // upload to controller
                s = "";
                var _cmd4 = "";
                var _cmd6 = "";
                int nRowCounter = 0;
                string _cmd_total = "";
                DataTable dt1 = new DataTable();
                // dt1 starts as an empty copy of the SystemSettings.Users columns. The loop below
                // fills it with the users not already on the controller, or with all users when
                // isUploadNew is false.
                dt1 = SystemSettings.Users.Clone();

                // Remove duplicate users, if already exist in previous version
                foreach (DataRow dr in SystemSettings.Users.Rows)
                {
                    blnFound = true;
                    if (isUploadNew == true)
                    {
                        DataRow[] foundRows;
                        // Uses the same quoting rule for the filter literal: an apostrophe is
                        // doubled, so ab'c is searched as 'ab''c'.
                        foundRows = dt.Select("UserID  = '" + dr[ClientCmd_Field.CARDID].ToString().Replace("'", "''") + "'");
                        if (foundRows.Length != 0) blnFound = false;
                    }

                    if (blnFound == false) continue;

                    dt1.ImportRow(dr); 
                }

                // [NEW] Remove duplicate users, if already exist (same user name)
                foreach (DataRow dr in SystemSettings.Users.Rows)
                {
                    // For each source user, every dt1 row with exactly the same NAME (compared
                    // case-sensitively) is counted, and if there are two or more, the last one is
                    // removed. Because dt1 is a subset of SystemSettings.Users, each name gets at
                    // least as many passes as it has copies, so only its first row survives. For
                    // example, names A, B, A lose index 2 on the first A pass, and the second A
                    // pass finds only one match.
                    string sKey = dr[ClientCmd_Field.NAME].ToString();
                    List<string> user = new List<string>();
                    int nLast = -1;
                    for (int x = 0; x < dt1.Rows.Count; x++)
                    {
                        string sKey2 = dt1.Rows[x][ClientCmd_Field.NAME].ToString();
                        if (sKey == sKey2)
                        {
                            user.Add(sKey2);
                            nLast = x;
                        }
                    }

                    if (user.Count > 1)
                    {
                        // RemoveAt shifts later rows down; the next pass rescans dt1 from row 0,
                        // so no index from this pass is reused.
                        dt1.Rows.RemoveAt(nLast);
                    }
                }

                if (dt1.Rows.Count > 0)
                {
                    // Validating invalid characters.
                    foreach (DataRow _tmp in dt1.Rows)
                    {
                        var _null1 = _tmp[ClientCmd_Field.NAME];
                        if (_null1 == null)
                            continue;

                        string _sRegex = clsFuncs.GetInvalidRegxString();
                        // Every match of the pattern from GetInvalidRegxString is stripped from
                        // the name, changing dt1 in place, so all later reads of NAME from dt1 see
                        // the cleaned text.
                        _tmp[ClientCmd_Field.NAME] = Regex.Replace(_tmp[ClientCmd_Field.NAME].ToString(), _sRegex, "");
                    }

                    var _s = clsFuncs.Controller_GetCardNumberFromDataTable(dt1);
                    foreach (string _s1 in _s)
                    {
                        if (_s1 != string.Empty)
                        {
                            _cmd4 = Client.Client_SetUserInfo(CS.getInstance.DeviceID, _s1);

                            // Card commands are gathered in _cmd_total, each followed by a comma;
                            // Remove(Length - 1) drops the last comma before a status poll.
                            _cmd_total += _cmd4 + ",";

                            // With MaximumUploadSize 3, the counter is 0 for the first command, so
                            // the first wait covers four commands; it then resets the counter to
                            // 0, which the increment makes 1, and later waits cover three. A size
                            // of zero makes % throw, which the outer catch turns into -1. Commands
                            // left over are waited on after all batches are built.
                            if ((nRowCounter % SystemSettings.MaximumUploadSize == 0) && nRowCounter != 0)
                            {
                                int _status2 = 1;
                                while (_status2 > 0)
                                {
                                    _status2 = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd_total.Remove(_cmd_total.Length - 1));
                                    await Task.Delay(1000);
                                }
                                _cmd_total = "";
                                nRowCounter = 0;
                            }
                            nRowCounter++;
                        }
                    }
                }
                
                // retrieved all user's fingerprint from database
                // upload to controller

                s = "";
                var _cmd5 = "";

                List<string> _sList;
                int nFPCounter = 1;

                _sList = clsFuncs.Controller_GetUserFPFromDataTable(dt1);
                string _cmd_total2 = "";
                if (_sList.Count > 0)
                {
                    foreach (string _s1 in _sList)
                    {
                        string _cmd7 = Client.Client_SetUserFP(CS.getInstance.DeviceID, _s1);
                        // Here nFPCounter advances on every pass, so _cmd5 ends as the last
                        // fingerprint command.
                        if (nFPCounter == _sList.Count) _cmd5 = _cmd7;

                        _cmd_total2 += _cmd7 + ",";

                        // nFPCounter starts at 1, so with MaximumUploadSize 3, waits happen after
                        // the 3rd command, the 6th and so on, each covering exactly three; any
                        // remainder stays in _cmd_total2 for the wait further down.
                        if ((nFPCounter % SystemSettings.MaximumUploadSize == 0) && nFPCounter != 0)
                        {
                            int _status2 = 1;
                            while (_status2 > 0)
                            {
                                _status2 = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd_total2.Remove(_cmd_total2.Length - 1));
                                await Task.Delay(1000);
                            }
                            _cmd_total2 = "";
                        }
                        nFPCounter++;
                    }
                }

                // retrieved user's door authorize timezone from database
                // upload to controller
                s = "";
                // nFPCounter restarts at 1 and then runs on across all four door passes, while
                // _cmd_total3 is cleared at the start of each pass. A batch wait happens whenever
                // the running count reaches a multiple of MaximumUploadSize.
                nFPCounter = 1;

                // nAll1 and nAll2 live outside the loop, so after it they hold the Fourth values,
                // which the audit text at the end includes.
                int nAll1 = 0;
                int nAll2 = 0;
                string sCmd8;
                string _cmd_total3;

                // Constant "Normal" variable, door 2, door 3, door 4

                for (int k = 0; k < 4; k++)
                {
                    switch (k)
                    {
                        case 0:
                            nAll1 = CS.getInstance.UDP1.Normal.Major;
                            nAll2 = CS.getInstance.UDP1.Normal.Minor;
                            sCmd8 = "USER TA";
                            switch (nAll1)
                            {
                                case 1:
                                    sCmd8 = "USER TA1";
                                    break;
                                case 2:
                                    sCmd8 = "USER TA2";
                                    break;
                                case 3:
                                    sCmd8 = "USER TA3";
                                    break;
                                case 4:
                                    sCmd8 = "USER TA4";
                                    break;
                            }
                            break;
                        case 1:
                            nAll1 = CS.getInstance.UDP1.Sub.Major;
                            nAll2 = CS.getInstance.UDP1.Sub.Minor;
                            sCmd8 = "USER TA";
                            switch (nAll1)
                            {
                                case 1:
                                    sCmd8 = "USER TA1";
                                    break;
                                case 2:
                                    sCmd8 = "USER TA2";
                                    break;
                                case 3:
                                    sCmd8 = "USER TA3";
                                    break;
                                case 4:
                                    sCmd8 = "USER TA4";
                                    break;
                            }
                            break;
                        case 2:
                            nAll1 = CS.getInstance.UDP1.Third.Major;
                            nAll2 = CS.getInstance.UDP1.Third.Minor;
                            sCmd8 = "USER TA";
                            switch (nAll1)
                            {
                                case 1:
                                    sCmd8 = "USER TA1";
                                    break;
                                case 2:
                                    sCmd8 = "USER TA2";
                                    break;
                                case 3:
                                    sCmd8 = "USER TA3";
                                    break;
                                case 4:
                                    sCmd8 = "USER TA4";
                                    break;
                            }
                            break;
                        case 3:
                            nAll1 = CS.getInstance.UDP1.Fourth.Major;
                            nAll2 = CS.getInstance.UDP1.Fourth.Minor;
                            sCmd8 = "USER TA";
                            switch (nAll1)
                            {
                                case 1:
                                    sCmd8 = "USER TA1";
                                    break;
                                case 2:
                                    sCmd8 = "USER TA2";
                                    break;
                                case 3:
                                    sCmd8 = "USER TA3";
                                    break;
                                case 4:
                                    sCmd8 = "USER TA4";
                                    break;
                            }
                            break;
                        default:
                            nAll1 = CS.getInstance.UDP1.Normal.Major;
                            nAll2 = CS.getInstance.UDP1.Normal.Minor;
                            sCmd8 = "USER TA";
                            switch (nAll1)
                            {
                                case 1:
                                    sCmd8 = "USER TA1";
                                    break;
                                case 2:
                                    sCmd8 = "USER TA2";
                                    break;
                                case 3:
                                    sCmd8 = "USER TA3";
                                    break;
                                case 4:
                                    sCmd8 = "USER TA4";
                                    break;
                            }
                            break;
                    }

                    if (dt1.Rows.Count > 0)
                    {
                        // Each pass builds its batch strings from the same filtered dt1, so every
                        // kept user gets one set of authorization strings per pass.
                        List<string> _s = clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(dt1, sCmd8, nAll2);
                        _cmd_total3 = "";
                        foreach (string _s1 in _s)
                        {
                            string _cmd9 = Client.Client_SetUserAuthorize(CS.getInstance.DeviceID, _s1);

                            _cmd_total3 += _cmd9 + ",";
                            if ((nFPCounter % SystemSettings.MaximumUploadSize == 0) && nFPCounter != 0)
                            {
                                int _status2 = 1;
                                while (_status2 > 0)
                                {
                                    _status2 = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd_total3.Remove(_cmd_total3.Length - 1));
                                    await Task.Delay(1000);
                                }
                                _cmd_total3 = "";
                            }

                            nFPCounter++;
                        }
                    }
                }
                try
                {
                    // Card commands left after the last full batch are waited on here with
                    // clsSQL.ClientCmd_GetStatus, which is polled every 500 ms until the status is
                    // zero or negative.
                    if (_cmd_total != "")
                        if (_cmd_total.Remove(_cmd_total.Length - 1).Length > 0)
                        {
                            // nReturnBatchStatus is shared with the loops that follow. Once this
                            // loop leaves it at zero or below, the _cmd5 loop skips polling
                            // unless it is reset. The fingerprint and _cmd6 blocks reset it.
                            while (nReturnBatchStatus > 0)
                            {
                                nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd_total.Remove(_cmd_total.Length - 1));
                                if (nReturnBatchStatus > 0)
                                    await Task.Delay(500);
                            }
                        }
                }
                catch { }
                try
                {
                    if (_cmd_total2 != "")
                        if (_cmd_total2.Remove(_cmd_total2.Length - 1).Length > 0)
                        {
                            // The pending fingerprint IDs are logged before waiting. The _status
                            // value passed as detail holds the comma-prefixed user IDs read by
                            // getUser, or it is empty when isUploadNew is false.
                            clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "_cmd_total2 @UpdateToDevice", "CMD ID [" + _cmd_total2.Remove(_cmd_total2.Length - 1) + "]", _status);
                            nReturnBatchStatus = 1;

                            while (nReturnBatchStatus > 0)
                            {
                                nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd_total2.Remove(_cmd_total2.Length - 1));
                                if (nReturnBatchStatus > 0)
                                    await Task.Delay(500);
                            }
                        }
                }
                catch { }

                // The completion messages, the fingerprint wait and the audit entry happen only on
                // the isUploadNew path.
                if (isUploadNew)
                {
                    ShowCurrentUpdateStatus(CS.getInstance.DeviceName, "Location Info ::" + " " + "Upload Completed ", false);
                    
                    try
                    {
                        if (_cmd5 != "")
                            if (_cmd5.Remove(_cmd5.Length - 1).Length > 0)
                            {
                                while (nReturnBatchStatus > 0)
                                {
                                    nReturnBatchStatus = clsSQL.ClientCmd_GetStatus(_cmd5.Remove(_cmd5.Length - 1));
                                    if (nReturnBatchStatus > 0)
                                        await Task.Delay(500);
                                }
                            }
                    }
                    catch { }

                    ShowCurrentUpdateStatus(CS.getInstance.DeviceName, "Users and Fingerprints ::" + " " + "Upload Completed", false);
                    
                    nReturnBatchStatus = 1;
                    try
                    {
                        if (_cmd6 != "")
                            if (_cmd6.Remove(_cmd6.Length - 1).Length > 0)
                            {
                                while (nReturnBatchStatus > 0)
                                {
                                    nReturnBatchStatus = AppLib.IngressLib.SDK.clsSQL.ClientCmd_GetStatus_Str(_cmd6.Remove(_cmd6.Length - 1));
                                    if (nReturnBatchStatus > 0)
                                        await Task.Delay(500);
                                }
                            }
                    }
                    catch { }
                    ShowCurrentUpdateStatus(CS.getInstance.DeviceName, "Doors and Users (Authorize) ::" + " " + "Upload Completed", false);
                    // nAll1 and nAll2 here are the values from the last loop pass, the Fourth
                    // entry, so the audit text ends with, for example, "[2,5]" for Major 2 and
                    // Minor 5.
                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.UPLOAD_USER_AUTH.ToString(), null, CS.getInstance.DeviceID.ToString(), CS.getInstance.DeviceName, "", "", "", "Upload [사용처_권한] [" + nAll1 + "," + nAll2 + "]");
                }

                _blnReturn = true;
                // Reached only when no exception escaped. The inner waits each catch their own
                // exceptions, so a failing status poll does not change this result.
                return 1;
            }
            catch (Exception ex)
            {
                _blnReturn = false;
                return -1;
            }
        }

        /// <summary>
        /// Writes each row of _table to the controller as one timezone, with PARAM as the setting
        /// text and TZ_ID as its number. sdk_value ends with the result of the last row only, and
        /// an empty table leaves it unchanged. A TZ_ID that Convert.ToInt32 rejects, such as
        /// DBNull, stops the loop; the error is logged and later rows are not written.
        /// </summary>
        private void SetDeviceTime(zkemkeeper.CZKEMClass live20, int nHandle, DataTable _table, ref bool sdk_value)
        {
            string tz;
            int tz2;
            try
            {
                for (int i = 0; i < _table.Rows.Count; i++)
                {
                    tz = _table.Rows[i][ClientCmd_Field.PARAM].ToString();
                    tz2 = Convert.ToInt32(_table.Rows[i][ClientCmd_Field.TZ_ID]);

                    sdk_value = live20.SetTZInfo(nHandle, tz2, tz);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetDeviceTime @winUploadConfig", "Error not updating", ex.ToString());
            }
        }
        /// <summary>
        /// Writes three fixed timezone entries with IDs 1, 2 and 3; sdk_value keeps only the result
        /// for ID 3.
        /// </summary>
        private void InsertDefaultTimezoneSettings(zkemkeeper.CZKEMClass live20, int nHandle, ref bool sdk_value)
        {
            sdk_value = live20.SetTZInfo(nHandle, 1, "00000000000000001111111");
            sdk_value = live20.SetTZInfo(nHandle, 2, "00000000000000000000000");
            sdk_value = live20.SetTZInfo(nHandle, 3, "00000000000000000000000");
        }
        /// <summary>
        /// Asks once whether the machine is a TFT model and picks the SDK holiday call by that
        /// answer. The two calls take the timezone in different argument positions: last for
        /// SSR_SetHoliday and second for SetHolidayParam. Rows with TZ_ID 0 are skipped. Columns
        /// ID, A, B, C and D feed the holiday number, month, day, type and loop flag. sdk_value
        /// reflects the last row written, and a throw is logged and ends the loop.
        /// </summary>
        private void InsertHolidayToDevice(DataTable _table, zkemkeeper.CZKEMClass live20, int nHandle, ref bool sdk_value)
        {
            int nHolidayNo, nMonth, nDay, nHolidayType, nLoopFlag;
            int tzID;

            bool blnTFT=false;

            int i = 0;
            try
            {
                blnTFT = live20.IsTFTMachine(nHandle);

                while (i < _table.Rows.Count)
                {
                    tzID = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.TZ_ID]);
                    if (tzID != 0)
                    {
                        nHolidayNo = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.ID]);
                        nMonth = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.A]);
                        nDay = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.B]);
                        nHolidayType = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.C]);
                        nLoopFlag = clsCommon.ToInt(_table.Rows[i][ClientCmd_Field.D]);

                        if (blnTFT)
                            sdk_value = live20.SSR_SetHoliday(nHandle, nHolidayNo, nMonth, nDay, nHolidayType, nLoopFlag, tzID);
                        else
                            sdk_value = live20.SetHolidayParam(nHandle, nHolidayNo, tzID, nMonth, nDay, nHolidayType, nLoopFlag);
                    }
                    i++;
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetHolidayInfo @clsDevice", "Error at ", ex.ToString());
            }
        }
        /// <summary>
        /// Overwrites holiday numbers 1 to 24 with a month, day, type and loop flag of zero and
        /// timezone 1, using the same argument order as InsertHolidayToDevice. The TFT check is
        /// repeated for every number, and sdk_value keeps only the result for number 24. No
        /// exception is caught here.
        /// </summary>
        private void ClearHolidayAndSet24HourTimeZone(zkemkeeper.CZKEMClass live20, int nHandle, ref bool sdk_value)
        {
            for (int i = 1; i <= 24; i++)
            {
                if (live20.IsTFTMachine(nHandle))
                    sdk_value = live20.SSR_SetHoliday(nHandle, i, 0, 0, 0, 0, 1);
                else
                    sdk_value = live20.SetHolidayParam(nHandle, i, 1, 0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Collects the Name display text of every visible data row whose Select cell is true,
        /// skipping group rows; each name is wrapped in double quotes and joined by commas. Checked
        /// doors Front and Back give "Front","Back" with the quotes included, and with none checked
        /// the result is an empty string.
        /// </summary>
        private string GetAllDoorList()
        {
            string _doorList = string.Empty;
            try
            {
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int nRowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (gridControl1.IsGroupRowHandle(nRowHandle) == false)
                    {
                        bool _food2 = System.Convert.ToBoolean(gridControl1.GetCellValue(nRowHandle, "Select"));
                        if (_food2 == true)
                        {
                            _doorList += "\"" + gridControl1.GetCellDisplayText(nRowHandle, "Name").ToString() + "\"" + ",";
                        }
                    }
                }
                // Trims the trailing comma only when something was added; an exception before this
                // point is logged, and the partial list is returned with its trailing comma.
                _doorList = (_doorList != string.Empty) ? _doorList.Remove(_doorList.Length - 1, 1) : _doorList;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "GetFinalSelectedZoneList @uc_zone", "Error at ", ex.ToString());
            }

            return _doorList;
        }

        /// <summary>
        /// Reads every user ID from a connected SDK object into a one-column UserID table, the same
        /// shape the command-based overload returns, so both results can be filtered with Select on
        /// UserID. ReadAllUserID loads the list first, and each Get call then returns one user
        /// until it reports false. TFT machines give a string enroll number, and others give an
        /// integer that is converted to text. sdk_value holds only ReadAllUserID's result.
        /// </summary>
        private DataTable getUser(zkemkeeper.CZKEMClass live20, int nHandle, ref bool sdk_value)
        {
            DataTable _dt = new DataTable();
            _dt.Columns.Add("UserID", typeof(string));

            DataRow row;
            string sDwEnrollNumber = string.Empty;
            string sName = string.Empty;
            string sPassword = string.Empty;

            int nPrivilege = 0;
            int idwEnrollNumber = 0;
            bool fEnabled = false;

            try
            {
                sdk_value = live20.ReadAllUserID(nHandle);
                if (live20.IsTFTMachine(nHandle))
                {
                    while (live20.SSR_GetAllUserInfo(nHandle, out sDwEnrollNumber, out sName, out sPassword, out nPrivilege, out fEnabled))
                    {
                        row = _dt.NewRow();
                        row["UserID"] = sDwEnrollNumber;
                        _dt.Rows.Add(row);
                    }
                }
                else
                {
                    while (live20.GetAllUserInfo(nHandle, ref idwEnrollNumber, ref sName, ref sPassword, ref nPrivilege, ref fEnabled))
                    {
                        row = _dt.NewRow();
                        row["UserID"] = idwEnrollNumber.ToString();
                        _dt.Rows.Add(row);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "getUser @winRemoveAccessUser", "Error at getUser", ex.ToString());
            }

            return _dt;
        }

        /// <summary>
        /// Requests the controller's user list through the server command path. The command ID from
        /// Client_GetUserInfo is sent, and then its status is checked up to five times, one second
        /// apart. Only a status of exactly 0 leads to parsing; otherwise an empty table is
        /// returned. Both callers pass a device ID as nHandle.
        /// </summary>
        private DataTable getUser(int nHandle, ref string sDwEnrollNumber)
        {
            DataTable _dt = new DataTable();
            _dt.Columns.Add("UserID", typeof(string));

            DataRow row;

            try
            {
                string sList = Client.Client_GetUserInfo(nHandle, "");
                if (sList != "")
                {
                    MainWindow.SendCommandToServer(sList);

                    int nRetStatus = 1;
                    int counter = 0;
                    while (nRetStatus > 0)
                    {
                        nRetStatus = clsSQL.ClientCmd_GetStatus(sList);
                        // Thread.Sleep blocks the calling thread, so this loop can hold it for
                        // about five seconds when the status never drops.
                        Thread.Sleep(1000);
                        counter++;
                        if (counter == 5)
                        {
                            break;
                        }
                    }
                    if (nRetStatus == 0)
                    {
                        int nCmdRetCounter = 0;
                        string sCmdRet = clsSQL.ClientCmd_GetCmdCommand(sList);
                        // The pattern has no capture group, so Regex.Split returns only the text
                        // between separators. The first element, which comes before any
                        // separator, is skipped by the counter.
                        string[] sCmdRetList = Regex.Split(sCmdRet, "Enter # for parameters list:");
                        foreach (string sCmdLine in sCmdRetList)
                        {
                            if (nCmdRetCounter != 0)
                            {
                                if(sCmdLine != "")
                                {
                                    // The third comma field of each entry is taken as the user ID.
                                    // It becomes a table row and is appended to sDwEnrollNumber
                                    // with a leading comma, so IDs 101 and 102 turn an empty
                                    // string into ",101,102". An entry with fewer than three
                                    // fields throws, which is logged, and rows added before it are
                                    // kept.
                                    string[] sUserInfo = sCmdLine.Split(',');
                                    row = _dt.NewRow();
                                    row["UserID"] = sUserInfo[2];
                                    sDwEnrollNumber += "," + sUserInfo[2] +"";
                                    _dt.Rows.Add(row);
                                }
                            }
                            nCmdRetCounter++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "getAllUserInfo @uc_controller", "Error at getAllUserInfo Error at " , ex.ToString());
            }

            return _dt;
        }
    }
}
