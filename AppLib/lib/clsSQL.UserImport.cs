using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>The import's columns that a user keeps with its details (userinfo), where pnlUser saves them.</summary>
        private static readonly string[] UserImportDetails = { "PayClassID", "VerifyType" };

        /// <summary>Adds a user of the given column values (the user import's rows); its pay class (PayClassID) and verify type (VerifyType) go with its details.</summary>
        public static bool User_Insert(IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P();
            List<string> names = new List<string>(), values = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                if (System.Array.IndexOf(UserImportDetails, c.Key) >= 0)
                    continue;
                string name = "@c" + p.Count;
                names.Add(c.Key);
                values.Add(name);
                p[name] = c.Value;
            }
            return clsCommon.SQLUpdateCommand("INSERT INTO users (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")", p)
                && User_SetDetails(columns["UserID"].ToString(), columns);
        }

        /// <summary>Sets the given columns of a user (the user import's replace); its pay class (PayClassID) and verify type (VerifyType) go with its details.</summary>
        public static bool User_Update(string userID, IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P("@userid", userID);
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                if (System.Array.IndexOf(UserImportDetails, c.Key) >= 0)
                    continue;
                string name = "@c" + sets.Count;
                sets.Add(c.Key + " = " + name);
                p[name] = c.Value;
            }
            if (sets.Count == 0)
                return User_SetDetails(userID, columns);
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + string.Join(", ", sets) + " WHERE UserID = @userid", p) && User_SetDetails(userID, columns);
        }

        private static bool User_SetDetails(string userID, IDictionary<string, object> columns)
        {
            bool ok = true;
            foreach (string column in UserImportDetails)
                if (columns.TryGetValue(column, out object value))
                    ok &= UserInfo_UpdateSingleRecord(userID, column, column, value.ToString(), DbType.String);
            return ok;
        }
    }
}
