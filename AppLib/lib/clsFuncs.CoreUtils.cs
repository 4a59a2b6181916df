namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Conversions of the values that rows and settings hold.</summary>
        public static class CoreUtils
        {
            /// <summary>The value as text; empty for none (null or a database null).</summary>
            public static string ToStr(object value)
            {
                return value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
            }
        }
    }
}
