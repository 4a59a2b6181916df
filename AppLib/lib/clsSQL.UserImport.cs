using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Adds a user of the given column values (the user import's rows); its pay class (PayClassID) goes with its details.</summary>
        public static bool User_Insert(IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P();
            List<string> names = new List<string>(), values = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                if (c.Key == "PayClassID")
                    continue;
                string name = "@c" + p.Count;
                names.Add(c.Key);
                values.Add(name);
                p[name] = c.Value;
            }
            return clsCommon.SQLUpdateCommand("INSERT INTO users (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")", p)
                && User_SetPayClass(columns["UserID"].ToString(), columns);
        }

        /// <summary>Sets the given columns of a user (the user import's replace); its pay class (PayClassID) goes with its details.</summary>
        public static bool User_Update(string userID, IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P("@userid", userID);
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                if (c.Key == "PayClassID")
                    continue;
                string name = "@c" + sets.Count;
                sets.Add(c.Key + " = " + name);
                p[name] = c.Value;
            }
            if (sets.Count == 0)
                return User_SetPayClass(userID, columns);
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + string.Join(", ", sets) + " WHERE UserID = @userid", p) && User_SetPayClass(userID, columns);
        }

        private static bool User_SetPayClass(string userID, IDictionary<string, object> columns)
        {
            return !columns.TryGetValue("PayClassID", out object payClass) || UserInfo_UpdateSingleRecord(userID, "PayClassID", "PayClass", payClass.ToString(), DbType.String);
        }
    }
}
