using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>All pay rates per work code and user (WorkCode, UserID, Rate).</summary>
        public static DataTable Remark_Rate_GetAllRecord()
        {
            return clsCommon.SQLDataTable("SELECT WorkCode, UserID, Rate FROM remarkuserrate ORDER BY WorkCode, UserID");
        }

        /// <summary>The pay rates of the listed users (IDs separated by commas, optionally quoted).</summary>
        public static DataTable Remark_Rate_Get(string userIDs)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string id in (userIDs ?? string.Empty).Split(','))
            {
                string userID = id.Trim().Trim('\'', '"').Trim();
                if (userID.Length == 0) continue;
                names.Add("@u" + names.Count);
                parameters[names[names.Count - 1]] = clsCommon.ToInt(userID);
            }
            if (names.Count == 0) return new DataTable();
            return clsCommon.SQLDataTable("SELECT WorkCode, UserID, Rate FROM remarkuserrate WHERE UserID IN (" + string.Join(",", names) + ") ORDER BY WorkCode, UserID", parameters);
        }

        /// <summary>Stores a user's pay rate for a work code.</summary>
        public static bool Remark_Rate_Create(string workCode, string userID, string rate)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO remarkuserrate (WorkCode, UserID, Rate) VALUES (@code, @user, @rate)",
                P("@code", clsCommon.ToInt(workCode), "@user", clsCommon.ToInt(userID), "@rate", rate));
        }

        /// <summary>Changes a user's pay rate for a work code from <paramref name="oldRate"/> to <paramref name="newRate"/>.</summary>
        public static bool Remark_Rate_UpdateSingleRecord(string workCode, string userID, string newRate, string oldRate)
        {
            return clsCommon.SQLUpdateCommand("UPDATE remarkuserrate SET Rate = @rate WHERE WorkCode = @code AND UserID = @user",
                P("@rate", newRate, "@code", clsCommon.ToInt(workCode), "@user", clsCommon.ToInt(userID)));
        }

        /// <summary>Removes a user's pay rate for a work code.</summary>
        public static bool Remark_Rate_RemoveSingleRecord(string workCode, string userID, string newRate, string oldRate)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM remarkuserrate WHERE WorkCode = @code AND UserID = @user",
                P("@code", clsCommon.ToInt(workCode), "@user", clsCommon.ToInt(userID)));
        }

        /// <summary>Removes all pay rates of a work code.</summary>
        public static bool Remark_Rate_RemoveWorkCode(string workCode)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM remarkuserrate WHERE WorkCode = @code", P("@code", clsCommon.ToInt(workCode)));
        }

        /// <summary>Moves the pay rates of work code <paramref name="oldWorkCode"/> to <paramref name="newWorkCode"/>.</summary>
        public static bool Remark_Rate_UpdateWorkCode(string newWorkCode, string oldWorkCode)
        {
            return clsCommon.SQLUpdateCommand("UPDATE remarkuserrate SET WorkCode = @new WHERE WorkCode = @old",
                P("@new", clsCommon.ToInt(newWorkCode), "@old", clsCommon.ToInt(oldWorkCode)));
        }
    }
}
