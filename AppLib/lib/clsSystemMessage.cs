namespace AppLib.lib
{
    /// <summary>The system's message keys that the screens add to their result lists.</summary>
    public static class clsSystemMessage
    {
        public const string MSG_TransferFailed = "MSG_TransferFailed";
    }
}
