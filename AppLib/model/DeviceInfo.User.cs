namespace AppLib.model
{
    public partial class DeviceInfo
    {
        /// <summary>The mark in a device status message that the user's ID replaces.</summary>
        public const string AppendString_UserID = "AppendString_UserID";
    }
}
