using System;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// How many sheet rows (user-days) the attendance sheet holds over a preset period (the
        /// preset fills the dates), of every user or of the users of a table.
        /// </summary>
        public static int Attn_Sheet_Count(bool isAllUser, DataTable users, string selection, ref DateTime from, ref DateTime to)
        {
            DateTime_Select(selection, ref from, ref to);
            return clsSQL.Attn_Sheet_Get(isAllUser, null, users, from, to, string.Empty).Rows.Count;
        }

        /// <summary>How many sheet rows (user-days) the attendance sheet holds from one date to another.</summary>
        public static int Attn_Sheet_Count(bool isAllUser, DataTable users, string selection, DateTime from, DateTime to)
        {
            return Attn_Sheet_Count(isAllUser, users, selection, ref from, ref to);
        }

        /// <summary>
        /// The attendance sheet over a preset period (the preset fills the dates), of every user or
        /// of the users of a table, with a row cap ("LIMIT n", empty for none).
        /// </summary>
        public static DataTable Attn_Sheet_Get(bool isAllUser, bool isEditMode, DataTable users, string selection, ref DateTime from, ref DateTime to, string limit)
        {
            DateTime_Select(selection, ref from, ref to);
            return clsSQL.Attn_Sheet_Get(isAllUser, null, users, from, to, limit);
        }
    }
}
