using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    /// <summary>
    /// The names of the clocking types (in, break, resume, out, overtime, done; systemclockingtype,
    /// a row each in that order) and the colours of the user scheduler's states
    /// (userschedulerstatus: on hold, pending, overdue, failed, complete).
    /// </summary>
    public static partial class Function
    {
        /// <summary>
        /// The clocking types' own names, a row each in order (row 0 in ... row 5 done), under
        /// each of the names the callers read (sIn, sBreak, sResume, sOut, sOT, sDone); empty
        /// where the default text is kept.
        /// </summary>
        public static DataTable GetAllClockingTypeName()
        {
            return clsCommon.SQLDataTable("SELECT Name AS sIn, Name AS sBreak, Name AS sResume, Name AS sOut, Name AS sOT, Name AS sDone FROM systemclockingtype ORDER BY ClockingTypeID");
        }

        /// <summary>Stores a clocking type's name: the default text (an empty name), or the user's own.</summary>
        public static bool UpdateSystemClockingTypeName(string tag, string mode, string name)
        {
            return clsCommon.SQLUpdateCommand("UPDATE systemclockingtype SET Mode = @mode, Name = @name WHERE Tag = @tag",
                P("@mode", mode ?? string.Empty, "@name", name ?? string.Empty, "@tag", tag ?? string.Empty));
        }

        /// <summary>The clocking type's tag as the audit trail names it: its text in the chosen language.</summary>
        public static string TxClockingTypeTagChanged(string tag)
        {
            return clsFuncs.PopulateMultilangual(tag);
        }

        /// <summary>The colours of the user scheduler's states, a row each in order (sColor).</summary>
        public static DataTable UserScheduler_GetAllStatusAndColor()
        {
            return clsCommon.SQLDataTable("SELECT Status, Color AS sColor FROM userschedulerstatus ORDER BY StatusID");
        }
    }
}
