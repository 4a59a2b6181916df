namespace AppLib.core
{
    /// <summary>Values the client calls hand back in place of a queued command's ID.</summary>
    public static class ClientErrorCode
    {
        /// <summary>The command could not be queued in the database.</summary>
        public const int DatabaseError = -9;
    }
}
