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

        /// <summary>The server request CHANGEDEVICEIP with the given arguments.</summary>
        public static string Client_ChangeDeviceIP(params object[] args)
        {
            return Request("CHANGEDEVICEIP", args);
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

        /// <summary>The server request CLEARALLADMINPRIVILEGE with the given arguments.</summary>
        public static string Client_ClearAllAdminPrivilege(params object[] args)
        {
            return Request("CLEARALLADMINPRIVILEGE", args);
        }

        /// <summary>The server request CLEARALLDEVICEDATA with the given arguments.</summary>
        public static string Client_ClearAllDeviceData(params object[] args)
        {
            return Request("CLEARALLDEVICEDATA", args);
        }

        /// <summary>The server request CLEARALLTRANSACTIONLOG with the given arguments.</summary>
        public static string Client_ClearAllTransactionLog(params object[] args)
        {
            return Request("CLEARALLTRANSACTIONLOG", args);
        }

        /// <summary>The server request CONNECTDEVICE with the given arguments.</summary>
        public static string Client_ConnectDevice(params object[] args)
        {
            return Request("CONNECTDEVICE", args);
        }

        /// <summary>The server request DELALLACCESSLEVEL with the given arguments.</summary>
        public static string Client_DelAllAccessLevel(params object[] args)
        {
            return Request("DELALLACCESSLEVEL", args);
        }

        /// <summary>The server request DELALLUSERINFO with the given arguments.</summary>
        public static string Client_DelAllUserInfo(params object[] args)
        {
            return Request("DELALLUSERINFO", args);
        }

        /// <summary>The server request DELTIMEZONE with the given arguments.</summary>
        public static string Client_DelTimezone(params object[] args)
        {
            return Request("DELTIMEZONE", args);
        }

        /// <summary>The server request DELTRANSACTION with the given arguments.</summary>
        public static string Client_DelTransaction(params object[] args)
        {
            return Request("DELTRANSACTION", args);
        }

        /// <summary>The server request DELUSERAUTHORIZE with the given arguments.</summary>
        public static string Client_DelUserAuthorize(params object[] args)
        {
            return Request("DELUSERAUTHORIZE", args);
        }

        /// <summary>The server request DELUSERFP with the given arguments.</summary>
        public static string Client_DelUserFP(params object[] args)
        {
            return Request("DELUSERFP", args);
        }

        /// <summary>The server request DELUSERINFO with the given arguments.</summary>
        public static string Client_DelUserInfo(params object[] args)
        {
            return Request("DELUSERINFO", args);
        }

        /// <summary>The server request DELETECARD with the given arguments.</summary>
        public static string Client_DeleteCard(params object[] args)
        {
            return Request("DELETECARD", args);
        }

        /// <summary>The server request DELETEFACE with the given arguments.</summary>
        public static string Client_DeleteFace(params object[] args)
        {
            return Request("DELETEFACE", args);
        }

        /// <summary>The server request DELETEFINGERPRINT with the given arguments.</summary>
        public static string Client_DeleteFingerprint(params object[] args)
        {
            return Request("DELETEFINGERPRINT", args);
        }

        /// <summary>The server request DELETEUSERINFO with the given arguments.</summary>
        public static string Client_DeleteUserInfo(params object[] args)
        {
            return Request("DELETEUSERINFO", args);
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

        /// <summary>The server request GETHEALTHCHECKACTIVATIONINFO with the given arguments.</summary>
        public static string Client_GetHealthCheckActivationInfo(params object[] args)
        {
            return Request("GETHEALTHCHECKACTIVATIONINFO", args);
        }

        /// <summary>The server request GETTRANSACTION with the given arguments.</summary>
        public static string Client_GetTransaction(params object[] args)
        {
            return Request("GETTRANSACTION", args);
        }

        /// <summary>The server request GETUSERFP with the given arguments.</summary>
        public static string Client_GetUserFP(params object[] args)
        {
            return Request("GETUSERFP", args);
        }

        /// <summary>The server request GETUSERINFO with the given arguments.</summary>
        public static string Client_GetUserInfo(params object[] args)
        {
            return Request("GETUSERINFO", args);
        }

        /// <summary>The server request GETVMSACTIVATIONINFO with the given arguments.</summary>
        public static string Client_GetVMSActivationInfo(params object[] args)
        {
            return Request("GETVMSACTIVATIONINFO", args);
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

        /// <summary>The server request POWEROFFDEVICE with the given arguments.</summary>
        public static string Client_PowerOffDevice(params object[] args)
        {
            return Request("POWEROFFDEVICE", args);
        }

        /// <summary>The server request PROCESSINGRESSUSCOMMAND with the given arguments.</summary>
        public static string Client_ProcessIngressusCommand(params object[] args)
        {
            return Request("PROCESSINGRESSUSCOMMAND", args);
        }

        /// <summary>The server request REBOOTDEVICE with the given arguments.</summary>
        public static string Client_RebootDevice(params object[] args)
        {
            return Request("REBOOTDEVICE", args);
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

        /// <summary>The server request REMOVEDEVICE with the given arguments.</summary>
        public static string Client_RemoveDevice(params object[] args)
        {
            return Request("REMOVEDEVICE", args);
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

        /// <summary>The server request SETACCESSCONTROL with the given arguments.</summary>
        public static string Client_SetAccessControl(params object[] args)
        {
            return Request("SETACCESSCONTROL", args);
        }

        /// <summary>The server request SETHOLIDAY with the given arguments.</summary>
        public static string Client_SetHoliday(params object[] args)
        {
            return Request("SETHOLIDAY", args);
        }

        /// <summary>The server request SETTIMEZONE with the given arguments.</summary>
        public static string Client_SetTimezone(params object[] args)
        {
            return Request("SETTIMEZONE", args);
        }

        /// <summary>The server request SETUSERAUTHORIZE with the given arguments.</summary>
        public static string Client_SetUserAuthorize(params object[] args)
        {
            return Request("SETUSERAUTHORIZE", args);
        }

        /// <summary>The server request SETUSERFP with the given arguments.</summary>
        public static string Client_SetUserFP(params object[] args)
        {
            return Request("SETUSERFP", args);
        }

        /// <summary>The server request SETUSERINFO with the given arguments.</summary>
        public static string Client_SetUserInfo(params object[] args)
        {
            return Request("SETUSERINFO", args);
        }

        /// <summary>The server request STOPALARM with the given arguments.</summary>
        public static string Client_StopAlarm(params object[] args)
        {
            return Request("STOPALARM", args);
        }

        /// <summary>The server request SYNCDEVICEDATETIME with the given arguments.</summary>
        public static string Client_SyncDeviceDatetime(params object[] args)
        {
            return Request("SYNCDEVICEDATETIME", args);
        }

        /// <summary>The server request UPDATEBURGLARALARM with the given arguments.</summary>
        public static string Client_UpdateBurglarAlarm(params object[] args)
        {
            return Request("UPDATEBURGLARALARM", args);
        }

        /// <summary>The server request UPDATECONTROLLERINFO with the given arguments.</summary>
        public static string Client_UpdateControllerInfo(params object[] args)
        {
            return Request("UPDATECONTROLLERINFO", args);
        }

        /// <summary>The server request UPDATEDOORDETAILS_SETDOORACTIVETIMEZONE with the given arguments.</summary>
        public static string Client_UpdateDoorDetails_SetDoorActiveTimezone(params object[] args)
        {
            return Request("UPDATEDOORDETAILS_SETDOORACTIVETIMEZONE", args);
        }
    }
}
