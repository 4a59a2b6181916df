using System;
using System.Collections.Generic;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// The requests that the clients send the application server over TCP: the command name,
    /// then its arguments, separated by commas.
    /// </summary>
    public static partial class Client
    {
        private static string Request(string command, params object[] args)
        {
            return args == null || args.Length == 0 ? command : command + "," + string.Join(",", args);
        }

        /// <summary>
        /// Queues a device request for the server as a clientcmd row, waiting (status 1) until the
        /// server has carried it out (0) or failed it (below 0); its CmdID, which the callers send
        /// the server and poll, or ClientErrorCode.DatabaseError when it cannot be stored.
        /// </summary>
        private static string Queue(string command, object[] args, int deviceArg = 0)
        {
            Dictionary<string, object> p = new Dictionary<string, object>
            {
                { "@device", args != null && args.Length > deviceArg ? clsCommon.ToInt(args[deviceArg]) : 0 },
                { "@command", Request(command, args) }, { "@time", DateTime.Now }
            };
            string id = clsCommon.SQLGetSingleRecord("INSERT INTO clientcmd (DeviceID, Command, Status, CreatedTime) VALUES (@device, @command, 1, @time); SELECT LAST_INSERT_ID()", p);
            return id != string.Empty ? id : ClientErrorCode.DatabaseError.ToString();
        }

        /// <summary>Asks the server for the database connection (encrypted reply, or 13 when it has none).</summary>
        public static string Client_RequestDBConfig()
        {
            return Request("REQUESTDBCONFIG");
        }

        /// <summary>Asks the server for its current date and time.</summary>
        public static string Client_GetServerDateTime()
        {
            return Request("GETSERVERDATETIME");
        }

        /// <summary>The server request ADDDEVICE with the given arguments.</summary>
        public static string Client_AddDevice(params object[] args)
        {
            return Request("ADDDEVICE", args);
        }

        /// <summary>The server request AUTOSTARTUPSERVER with the given arguments.</summary>
        public static string Client_AutoStartupServer(params object[] args)
        {
            return Request("AUTOSTARTUPSERVER", args);
        }

        /// <summary>Queues the device request CHANGEDEVICEIP with the given arguments (device first); its CmdID.</summary>
        public static string Client_ChangeDeviceIP(params object[] args)
        {
            return Queue("CHANGEDEVICEIP", args);
        }

        /// <summary>The server request CHANGESMTPEMAIL with the given arguments.</summary>
        public static string Client_ChangeSMTPEmail(params object[] args)
        {
            return Request("CHANGESMTPEMAIL", args);
        }

        /// <summary>The server request CHANGESERVERDB with the given arguments.</summary>
        public static string Client_ChangeServerDB(params object[] args)
        {
            return Request("CHANGESERVERDB", args);
        }

        /// <summary>The server request CHECKMULTILOGIN with the given arguments.</summary>
        public static string Client_CheckMultiLogin(params object[] args)
        {
            return Request("CHECKMULTILOGIN", args);
        }

        /// <summary>The server request CHECKSERVERISESTABLISH with the given arguments.</summary>
        public static string Client_CheckServerIsEstablish(params object[] args)
        {
            return Request("CHECKSERVERISESTABLISH", args);
        }

        /// <summary>Queues the device request CLEARALLADMINPRIVILEGE with the given arguments (device first); its CmdID.</summary>
        public static string Client_ClearAllAdminPrivilege(params object[] args)
        {
            return Queue("CLEARALLADMINPRIVILEGE", args);
        }

        /// <summary>Queues the device request CLEARALLDEVICEDATA with the given arguments (device first); its CmdID.</summary>
        public static string Client_ClearAllDeviceData(params object[] args)
        {
            return Queue("CLEARALLDEVICEDATA", args);
        }

        /// <summary>Queues the device request CLEARALLTRANSACTIONLOG with the given arguments (device first); its CmdID.</summary>
        public static string Client_ClearAllTransactionLog(params object[] args)
        {
            return Queue("CLEARALLTRANSACTIONLOG", args);
        }

        /// <summary>The server request CONNECTDEVICE with the given arguments.</summary>
        public static string Client_ConnectDevice(params object[] args)
        {
            return Request("CONNECTDEVICE", args);
        }

        /// <summary>Queues the device request DELALLACCESSLEVEL with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelAllAccessLevel(params object[] args)
        {
            return Queue("DELALLACCESSLEVEL", args);
        }

        /// <summary>Queues the device request DELALLUSERINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelAllUserInfo(params object[] args)
        {
            return Queue("DELALLUSERINFO", args);
        }

        /// <summary>Queues the device request DELTIMEZONE with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelTimezone(params object[] args)
        {
            return Queue("DELTIMEZONE", args);
        }

        /// <summary>Queues the device request DELTRANSACTION with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelTransaction(params object[] args)
        {
            return Queue("DELTRANSACTION", args);
        }

        /// <summary>Queues the device request DELUSERAUTHORIZE with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelUserAuthorize(params object[] args)
        {
            return Queue("DELUSERAUTHORIZE", args);
        }

        /// <summary>Queues the device request DELUSERFP with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelUserFP(params object[] args)
        {
            return Queue("DELUSERFP", args);
        }

        /// <summary>Queues the device request DELUSERINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_DelUserInfo(params object[] args)
        {
            return Queue("DELUSERINFO", args);
        }

        /// <summary>Queues the device request DELETECARD with the given arguments (users, device); its CmdID.</summary>
        public static string Client_DeleteCard(params object[] args)
        {
            return Queue("DELETECARD", args, 1);
        }

        /// <summary>Queues the device request DELETEFACE with the given arguments (users, device); its CmdID.</summary>
        public static string Client_DeleteFace(params object[] args)
        {
            return Queue("DELETEFACE", args, 1);
        }

        /// <summary>Queues the device request DELETEFINGERPRINT with the given arguments (users, device); its CmdID.</summary>
        public static string Client_DeleteFingerprint(params object[] args)
        {
            return Queue("DELETEFINGERPRINT", args, 1);
        }

        /// <summary>Queues the device request DELETEUSERINFO with the given arguments (users, device); its CmdID.</summary>
        public static string Client_DeleteUserInfo(params object[] args)
        {
            return Queue("DELETEUSERINFO", args, 1);
        }

        /// <summary>The server request DISCONNECTDEVICE with the given arguments.</summary>
        public static string Client_DisconnectDevice(params object[] args)
        {
            return Request("DISCONNECTDEVICE", args);
        }

        /// <summary>The server request GETCOMMANDAPPFROM with the given arguments.</summary>
        public static string Client_GetCommandAppFrom(params object[] args)
        {
            return Request("GETCOMMANDAPPFROM", args);
        }

        /// <summary>Queues the device request GETHEALTHCHECKACTIVATIONINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_GetHealthCheckActivationInfo(params object[] args)
        {
            return Queue("GETHEALTHCHECKACTIVATIONINFO", args);
        }

        /// <summary>Queues the device request GETTRANSACTION with the given arguments (device first); its CmdID.</summary>
        public static string Client_GetTransaction(params object[] args)
        {
            return Queue("GETTRANSACTION", args);
        }

        /// <summary>Queues the device request GETUSERFP with the given arguments (device first); its CmdID.</summary>
        public static string Client_GetUserFP(params object[] args)
        {
            return Queue("GETUSERFP", args);
        }

        /// <summary>Queues the device request GETUSERINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_GetUserInfo(params object[] args)
        {
            return Queue("GETUSERINFO", args);
        }

        /// <summary>Queues the device request GETVMSACTIVATIONINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_GetVMSActivationInfo(params object[] args)
        {
            return Queue("GETVMSACTIVATIONINFO", args);
        }

        /// <summary>The server request LOGIN with the given arguments.</summary>
        public static string Client_Login(params object[] args)
        {
            return Request("LOGIN", args);
        }

        /// <summary>The server request LOGOUT with the given arguments.</summary>
        public static string Client_Logout(params object[] args)
        {
            return Request("LOGOUT", args);
        }

        /// <summary>The server request PINGREPLY with the given arguments.</summary>
        public static string Client_PingReply(params object[] args)
        {
            return Request("PINGREPLY", args);
        }

        /// <summary>Queues the device request POWEROFFDEVICE with the given arguments (device first); its CmdID.</summary>
        public static string Client_PowerOffDevice(params object[] args)
        {
            return Queue("POWEROFFDEVICE", args);
        }

        /// <summary>The server request PROCESSINGRESSUSCOMMAND with the given arguments.</summary>
        public static string Client_ProcessIngressusCommand(params object[] args)
        {
            return Request("PROCESSINGRESSUSCOMMAND", args);
        }

        /// <summary>Queues the device request REBOOTDEVICE with the given arguments (device first); its CmdID.</summary>
        public static string Client_RebootDevice(params object[] args)
        {
            return Queue("REBOOTDEVICE", args);
        }

        /// <summary>The server request REMOTECLOSEDOOR with the given arguments.</summary>
        public static string Client_RemoteCloseDoor(params object[] args)
        {
            return Request("REMOTECLOSEDOOR", args);
        }

        /// <summary>The server request REMOTEOPENDOOR with the given arguments.</summary>
        public static string Client_RemoteOpenDoor(params object[] args)
        {
            return Request("REMOTEOPENDOOR", args);
        }

        /// <summary>
        /// Queues the device request REMOVEDEVICE with the given arguments (device first) and sends
        /// the server its CmdID, as no caller sends or polls it: "0", or "1" when it could not be
        /// queued (the device group's removal then keeps that device).
        /// </summary>
        public static string Client_RemoveDevice(params object[] args)
        {
            string id = Queue("REMOVEDEVICE", args);
            if (id == ClientErrorCode.DatabaseError.ToString()) return "1";
            SendCommandToServer(id);
            return "0";
        }

        /// <summary>The server request RESETAUTODOWNLOADTIMER with the given arguments.</summary>
        public static string Client_ResetAutoDownloadTimer(params object[] args)
        {
            return Request("RESETAUTODOWNLOADTIMER", args);
        }

        /// <summary>The server request RESETAUXILIARY with the given arguments.</summary>
        public static string Client_ResetAuxiliary(params object[] args)
        {
            return Request("RESETAUXILIARY", args);
        }

        /// <summary>The server request RESETCONNECTIONTIMEOUT with the given arguments.</summary>
        public static string Client_ResetConnectionTimeout(params object[] args)
        {
            return Request("RESETCONNECTIONTIMEOUT", args);
        }

        /// <summary>The server request RESETNORMALOPENTIMEZONE with the given arguments.</summary>
        public static string Client_ResetNormalOpenTimezone(params object[] args)
        {
            return Request("RESETNORMALOPENTIMEZONE", args);
        }

        /// <summary>Queues the device request SETACCESSCONTROL with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetAccessControl(params object[] args)
        {
            return Queue("SETACCESSCONTROL", args);
        }

        /// <summary>Queues the device request SETHOLIDAY with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetHoliday(params object[] args)
        {
            return Queue("SETHOLIDAY", args);
        }

        /// <summary>Queues the device request SETTIMEZONE with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetTimezone(params object[] args)
        {
            return Queue("SETTIMEZONE", args);
        }

        /// <summary>Queues the device request SETUSERAUTHORIZE with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetUserAuthorize(params object[] args)
        {
            return Queue("SETUSERAUTHORIZE", args);
        }

        /// <summary>Queues the device request SETUSERFP with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetUserFP(params object[] args)
        {
            return Queue("SETUSERFP", args);
        }

        /// <summary>Queues the device request SETUSERINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_SetUserInfo(params object[] args)
        {
            return Queue("SETUSERINFO", args);
        }

        /// <summary>The server request STOPALARM with the given arguments.</summary>
        public static string Client_StopAlarm(params object[] args)
        {
            return Request("STOPALARM", args);
        }

        /// <summary>Queues the device request SYNCDEVICEDATETIME with the given arguments (device first); its CmdID.</summary>
        public static string Client_SyncDeviceDatetime(params object[] args)
        {
            return Queue("SYNCDEVICEDATETIME", args);
        }

        /// <summary>The server request UPDATEBURGLARALARM with the given arguments.</summary>
        public static string Client_UpdateBurglarAlarm(params object[] args)
        {
            return Request("UPDATEBURGLARALARM", args);
        }

        /// <summary>Queues the device request UPDATECONTROLLERINFO with the given arguments (device first); its CmdID.</summary>
        public static string Client_UpdateControllerInfo(params object[] args)
        {
            return Queue("UPDATECONTROLLERINFO", args);
        }

        /// <summary>The server request UPDATEDOORDETAILS_SETDOORACTIVETIMEZONE with the given arguments.</summary>
        public static string Client_UpdateDoorDetails_SetDoorActiveTimezone(params object[] args)
        {
            return Request("UPDATEDOORDETAILS_SETDOORACTIVETIMEZONE", args);
        }
    }
}
