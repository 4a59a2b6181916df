using System;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>The changes of the main window's own screens.</summary>
    public static partial class Function
    {
        /// <summary>Removes the punches between two times (both included).</summary>
        public static bool AuditData_RemoveByDate(DateTime dateFrom, DateTime dateTo)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM auditdata WHERE checktime >= @from AND checktime <= @to", P("@from", dateFrom, "@to", dateTo));
        }
    }
}
