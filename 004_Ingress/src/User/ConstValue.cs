namespace Ingress.User
{
    /// <summary>
    /// Names DeleteFromDevice2 reads: columns of the device transfer list, the DeviceInfo members
    /// the device list shows, its icons and tree styles, and the language keys of its captions.
    /// </summary>
    internal static class ConstValue
    {
        // Columns of clsSQL.Device_GetTransferList, and the DeviceInfo members the list binds to
        // (a DataRow finds "IdDevice" under the column idDevice).
        public const string mc_strDeviceType = "idDeviceType";
        public const string mc_strWsDeviceType = "idDeviceType";
        public const string mc_strWsDeviceID = "IdDevice";
        public const string mc_strWsDeviceName = "sDeviceName";
        public const string mc_strDeviceName = "DeviceName";
        public const string mc_strIPAddress = "sIPAddress";
        public const string mc_strWsPort = "sCommPort";
        public const string mc_strStatus = "isActive";
        public const string mc_strStatus2 = "isSpecialFun";
        public const string mc_strWsStatus = "isActive";
        public const string mc_strStatus0 = "0";

        // Device icons.
        public const string mc_strImgCamOnline = "/images/Device-Normal-50x50.png";
        public const string mc_strImgCamOnline2 = "/images/Device-Special-50x50.png";
        public const string mc_strImgCamOffline = "/images/device-off-line-bg.png";
        public const string mc_strDL3T10F1 = "/images/device-card-reader-online-bg.png";
        public const string mc_strDoorSymbol = "/images/device-off-line-bg.png";
        public const string mc_strDoorSymbol2 = "";

        // Tree styles.
        public const string mc_strTreeViewStyleName = "TreeViewItemStyle";
        public const string mc_strTreeViewParentStyleName = "TreeViewItemStyle2";

        // Method names written to the error log.
        public const string mc_strLoadDevice = "LoadDevice";
        public const string mc_strGetDeviceTreeView = "GetDeviceTreeView";

        // Language keys.
        public const string mc_strModuleTitleTag = "mc_strModuleTitleTag";
        public const string mc_strLogTag = "mc_strLogTag";
        public const string mc_strCheckAll = "mc_strCheckAll";
        public const string mc_strDeleteDataFromDevice = "mc_strDeleteDataFromDevice";
        public const string mc_strFingerPrint = "mc_strFingerPrint";
        public const string mc_strPassword = "mc_strPassword";
        public const string mc_strFaceID = "mc_strFaceID";
        public const string mc_strCardID = "mc_strCardID";
        public const string mc_strAccessLevel = "mc_strAccessLevel";
        public const string mc_strUserAccessGroup = "mc_strUserAccessGroup";
        public const string mc_strUserInfo = "mc_strUserInfo";
        public const string mc_strNo = "mc_strNo";
        public const string mc_strUserID = "mc_strUserID";
        public const string mc_strName = "mc_strName";
        public const string mc_strLastName = "mc_strLastName";
        public const string mc_strAddToScheduler = "mc_strAddToScheduler";
        public const string mc_strErrorLog = "mc_strErrorLog";
        public const string mc_strDelete = "mc_strDelete";
        public const string mc_strClose = "mc_strClose";
        public const string mc_strSearch = "mc_strSearch";
    }
}
