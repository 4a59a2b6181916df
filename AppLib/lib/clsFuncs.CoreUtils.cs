namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Conversions of database values.</summary>
        public static class CoreUtils
        {
            /// <summary>A value as text; empty for null or a database null.</summary>
            public static string ToStr(object objValue)
            {
                return objValue == null || objValue == System.DBNull.Value ? string.Empty : objValue.ToString();
            }
        }
    }
}
