using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The name a lookup finds for the key: the query ends in its key's comparison ("... WHERE
        /// ID ="), the key is given as a parameter; the column's value of the first row, empty
        /// when there is none.
        /// </summary>
        public static string CheckNameDuplicated(string key, string sqlUpToKey, string column)
        {
            DataTable dt = clsCommon.SQLDataTable(sqlUpToKey + " @key", P("@key", key ?? string.Empty));
            if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains(column))
                return string.Empty;
            return dt.Rows[0][column].ToString();
        }
    }
}
