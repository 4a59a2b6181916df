namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>The ID for the next attendance record added by hand or from a file (one above the highest).</summary>
        public static long GetMaxLogManualID()
        {
            return ToLong(SQLGetSingleRecord("SELECT COALESCE(MAX(id), 0) FROM auditdata")) + 1;
        }
    }
}
