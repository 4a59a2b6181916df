using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>How the events of a priority are announced: its sound, loop count, colour, e-mail and push flags.</summary>
        public static DataTable GetSystemEventPriorityDetails(string sPriority)
        {
            return clsCommon.SQLDataTable("SELECT * FROM systemeventpriority WHERE Priority = @priority", Params("@priority", clsCommon.ToInt(sPriority)));
        }
    }
}
