using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using AppLib.core;

namespace AppLib.lib
{
    /// <summary>
    /// The SQL of the records that the programs write and read, run through clsCommon with the
    /// values as parameters. Its members stand in several files by subject.
    /// </summary>
    public static partial class clsSQL
    {
        /// <summary>Parameters from name/value pairs: P("@id", 1, "@name", "x").</summary>
        private static Dictionary<string, object> P(params object[] pairs)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        /// <summary>A column name that a caller gives, quoted; anything but letters, digits and _ is refused.</summary>
        private static string Col(string name)
        {
            if (string.IsNullOrEmpty(name) || !Regex.IsMatch(name, @"^[\p{L}\p{Nd}_]+$"))
                throw new ArgumentException("Invalid column name: " + name);
            return DatabaseManagement.SQL_ReservedWord(name);
        }

        /// <summary>
        /// "@prefix0, @prefix1, ..." for the values of a list, added to the parameters ("NULL" when
        /// empty): comma-separated, a filter of quoted values ("workcode = 'a' or workcode = 'b'")
        /// or the user export's "person #a#,#b#".
        /// </summary>
        internal static string InList(string list, Dictionary<string, object> parameters, string prefix)
        {
            List<string> names = new List<string>();
            list = list ?? string.Empty;
            IEnumerable<string> items = list.Contains("=") ? Regex.Matches(list, "'((?:[^']|'')*)'").Cast<Match>().Select(m => m.Groups[1].Value.Replace("''", "'"))
                : list.Contains("#") ? Regex.Matches(list, "#([^#]*)#").Cast<Match>().Select(m => m.Groups[1].Value) : list.Split(',');
            foreach (string item in items)
            {
                string v = item.Trim().Trim('\'');
                if (v == string.Empty) continue;
                string name = "@" + prefix + names.Count;
                parameters[name] = v;
                names.Add(name);
            }
            return names.Count == 0 ? "NULL" : string.Join(", ", names);
        }

        /// <summary>Sets one column of the row whose key column holds the ID; "NULL" clears it; the old value goes to <paramref name="oldValue"/>.</summary>
        private static bool UpdateColumn(string table, string keyColumn, string id, string column, string value, ref string oldValue)
        {
            oldValue = clsCommon.SQLGetSingleRecord("SELECT " + Col(column) + " FROM " + table + " WHERE " + keyColumn + " = @id", P("@id", id));
            return clsCommon.SQLUpdateCommand("UPDATE " + table + " SET " + Col(column) + " = @value WHERE " + keyColumn + " = @id",
                P("@value", value == "NULL" ? null : value, "@id", id));
        }

        /// <summary>One column of the row whose key column holds the ID; empty when there is none.</summary>
        private static string GetColumn(string table, string keyColumn, string id, string column)
        {
            return clsCommon.SQLGetSingleRecord("SELECT " + Col(column) + " FROM " + table + " WHERE " + keyColumn + " = @id", P("@id", id));
        }

        /// <summary>
        /// Rows of (key columns, Name, Value) turned into one row per key with a column per Name,
        /// for the records whose fields the screens name freely (schedule, roster, planner and
        /// attendance sheet fields).
        /// </summary>
        private static DataTable Pivot(DataTable source, params string[] keyColumns)
        {
            DataTable result = new DataTable();
            foreach (string k in keyColumns) result.Columns.Add(k, source.Columns.Contains(k) ? source.Columns[k].DataType : typeof(string));
            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            foreach (DataRow r in source.Rows)
            {
                string name = r["Name"].ToString();
                if (!result.Columns.Contains(name)) result.Columns.Add(name, typeof(string));
                string key = string.Join("\u001f", Array.ConvertAll(keyColumns, k => r[k].ToString()));
                if (!rows.TryGetValue(key, out DataRow row))
                {
                    row = result.NewRow();
                    foreach (string k in keyColumns) row[k] = r[k];
                    result.Rows.Add(row);
                    rows[key] = row;
                }
                row[name] = r["Value"] == DBNull.Value ? null : r["Value"].ToString();
            }
            return result;
        }

        /// <summary>Sets named fields of a record kept as (key, Name, Value) rows: each pair replaced. True when all were written.</summary>
        private static bool SetFields(string table, string keyWhere, Dictionary<string, object> keys, System.Collections.IList names, System.Collections.IList values)
        {
            bool ok = true;
            for (int i = 0; i < names.Count && i < values.Count; i++)
            {
                Dictionary<string, object> p = new Dictionary<string, object>(keys) { { "@name", names[i]?.ToString() }, { "@value", values[i]?.ToString() } };
                string keyNames = string.Join(", ", keys.Keys).Replace("@", string.Empty);
                ok &= clsCommon.SQLUpdateCommand("DELETE FROM " + table + " WHERE " + keyWhere + " AND Name = @name", p)
                   && clsCommon.SQLUpdateCommand("INSERT INTO " + table + " (" + keyNames + ", Name, Value) VALUES (" + string.Join(", ", keys.Keys) + ", @name, @value)", p);
            }
            return ok;
        }

        /// <summary>A value as an SQL literal, for the statements that callers collect into batches.</summary>
        private static string Lit(object value)
        {
            if (value == null || value == DBNull.Value) return "NULL";
            if (value is DateTime dt) return "'" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (value is bool b) return b ? "1" : "0";
            if (value is int || value is long || value is short || value is byte) return value.ToString();
            string s = value.ToString().Replace("'", "''");
            if (IngressLib.SystemSettings.Database == DatabaseType.MySQL) s = s.Replace("\\", "\\\\");
            return "'" + s + "'";
        }
    }
}
