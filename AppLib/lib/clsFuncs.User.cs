using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// A door controller's transaction rows (Name=Value fields joined by tabs, one row a line)
        /// as a table, one column per field name.
        /// </summary>
        public static DataTable Controller_SetTransactionToDataTable(string sData)
        {
            DataTable dt = new DataTable();
            foreach (string line in (sData ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.IndexOf('=') < 0)
                    continue;
                DataRow dr = dt.NewRow();
                foreach (string field in line.Split('\t'))
                {
                    int i = field.IndexOf('=');
                    if (i <= 0)
                        continue;
                    string name = field.Substring(0, i).Trim();
                    if (!dt.Columns.Contains(name))
                        dt.Columns.Add(name);
                    dr[name] = field.Substring(i + 1);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>The transaction rows of the queued commands' replies (their Command text) as one table.</summary>
        public static DataTable Controller_SetTransactionToDataTable(DataTable dtCommand)
        {
            DataTable dt = new DataTable();
            if (dtCommand != null && dtCommand.Columns.Contains("Command"))
                foreach (DataRow dr in dtCommand.Rows)
                    dt.Merge(Controller_SetTransactionToDataTable(dr["Command"].ToString()), false, MissingSchemaAction.Add);
            return dt;
        }

        /// <summary>A controller event that is a user's pass through a door (codes below 20; the others are refusals and alarms).</summary>
        public static bool IsValidAuditData_Ingressus(string sEventCode)
        {
            int iCode;
            return int.TryParse(sEventCode, out iCode) && iCode >= 0 && iCode < 20;
        }
    }
}
