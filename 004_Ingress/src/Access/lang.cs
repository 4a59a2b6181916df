namespace Ingress.Access
{
    /// <summary>The texts (language keys) of the access windows' results.</summary>
    internal static class lang
    {
        public const string msg_UploadMessageSyncSuccessful = "msg_UploadMessageSyncSuccessful";
        public const string msg_UploadMessageSyncCompleteWithError = "msg_UploadMessageSyncCompleteWithError";
    }
}
