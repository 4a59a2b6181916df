namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The steps and failures that a device transfer reports (getErrMsg gives the text key of each).</summary>
        public enum ErrFlag
        {
            Complete,
            ConnectingTo,
            ConnectionFailed,
            DeviceActivationIsNotValid,
            DeviceDeactivated,
            DownloadUserInfoError,
            DownloadingUserInfo,
            UpdatingDatabase
        }
    }
}
