using System;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// A door controller's transaction rows (Name=Value fields joined by tabs, one row a line)
        /// as a table, one column per field name (read as the terminal's USB records are).
        /// </summary>
        public static DataTable Controller_SetTransactionToDataTable(string sData)
        {
            return new Data.lib.UDiskStructVisibleLight().BufferToProtocolData(sData);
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
