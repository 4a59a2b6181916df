using System.Collections.Generic;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Adds a user of the given column values (the user import's rows).</summary>
        public static bool User_Insert(IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P();
            List<string> names = new List<string>(), values = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                string name = "@c" + p.Count;
                names.Add(c.Key);
                values.Add(name);
                p[name] = c.Value;
            }
            return clsCommon.SQLUpdateCommand("INSERT INTO users (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")", p);
        }

        /// <summary>Sets the given columns of a user (the user import's replace).</summary>
        public static bool User_Update(string userID, IDictionary<string, object> columns)
        {
            Dictionary<string, object> p = P("@userid", userID);
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> c in columns)
            {
                string name = "@c" + sets.Count;
                sets.Add(c.Key + " = " + name);
                p[name] = c.Value;
            }
            if (sets.Count == 0)
                return true;
            return clsCommon.SQLUpdateCommand("UPDATE users SET " + string.Join(", ", sets) + " WHERE UserID = @userid", p);
        }
    }
}
