namespace Ingress
{
    /// <summary>
    /// Language keys and client-log words that the USB import screens share.
    /// </summary>
    internal static partial class clsVariable
    {
        // Language keys.
        public const string sExternalPath = "sExternalPath";
        public const string sNoUSBUserSelected = "sNoUSBUserSelected";

        // Words of the client user log: the action, the process and what it handled.
        public const string sAddStatus = "sAddStatus";
        public const string sNewStatus = "sNewStatus";
        public const string sClientProcessUser = "sClientProcessUser";
        public const string sProcessFaceTemplate = "sProcessFaceTemplate";
    }
}
