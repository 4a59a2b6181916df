using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The rules under the user module's screens (winCardError's dates, winProfileDetails' rows, pnlUser's load and save steps).</summary>
    [Collection("SystemSettings")]
    public class UserScreenRuleTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        /// <summary>
        /// pnlUser as built (WPF's classes don't load under Mono, so its pieces are read): each picker whose
        /// EditValue a step of the save (ApplyChanged) reads gets its items from a step of the load (LoadAll),
        /// and the save stores the photo box (SetPhoto).
        /// </summary>
        [Fact]
        public void TheUserPanelsLoadFillsEveryPickerItsSaveReadsAndItsSaveStoresThePhoto()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir);
            string text = string.Concat(Directory.GetFiles(Path.Combine(dir, "004_Ingress", "src", "User"), "pnlUser*.cs")
                .Where(f => !f.EndsWith("pnlUser.15.xaml.cs") && !f.EndsWith("pnlUser.xaml.cs")).Select(File.ReadAllText));
            var bodies = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(text, @"\b(?:void|bool)\s+(\w+)\([^)]*\)\s*\{"))
            {
                int depth = 1, i = m.Index + m.Length;
                for (; depth > 0; i++) depth += text[i] == '{' ? 1 : text[i] == '}' ? -1 : 0;
                bodies[m.Groups[1].Value] = text.Substring(m.Index + m.Length, i - m.Index - m.Length);
            }
            Func<string, HashSet<string>> reach = start =>
            {
                var seen = new HashSet<string>();
                var todo = new Stack<string>(new[] { start });
                while (todo.Count > 0)
                {
                    string n = todo.Pop();
                    if (seen.Add(n))
                        foreach (Match c in Regex.Matches(bodies[n], @"\b(\w+)\(").Cast<Match>().Where(c => bodies.ContainsKey(c.Groups[1].Value)))
                            todo.Push(c.Groups[1].Value);
                }
                return seen;
            };
            HashSet<string> load = reach("LoadAll"), save = reach("ApplyChanged");
            string[] read = save.SelectMany(n => Regex.Matches(bodies[n], @"\b(cbo\w+)\.EditValue\b").Cast<Match>().Select(c => c.Groups[1].Value))
                .Distinct().Where(c => bodies.Values.Any(b => b.Contains(c + ".ItemsSource ="))).ToArray();
            Assert.Contains("cboRoster", read);
            Assert.All(read, c => Assert.True(load.Any(n => bodies[n].Contains(c + ".ItemsSource =")), c));
            Assert.Contains("SetPhoto", save);
        }

        [Fact]
        public void DatePresetOfTheComboGivesItsRangeAndCustomKeepsTheDates()
        {
            DateTime from = new DateTime(2000, 1, 1), to = new DateTime(2000, 1, 2);
            Function.DateTime_Select("Today", ref from, ref to);
            Assert.Equal(DateTime.Today, from);
            Assert.Equal(DateTime.Today, to);

            from = new DateTime(2000, 1, 1); to = new DateTime(2000, 1, 2);
            Function.DateTime_Select("Custom", ref from, ref to);
            Assert.Equal(new DateTime(2000, 1, 1), from);
            Assert.Equal(new DateTime(2000, 1, 2), to);
        }

        [Fact]
        public void ProfileRowIsAddedUpdatedAndDeleted()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "t" + new Random().Next(100000, 999999);

            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = 0, UserId = user, Name = "A", Relation = "B" }));
            var rows = clsSQL.User_GetFamilyDetails(user);
            Assert.Equal(1, rows.Rows.Count);
            int autoNo = clsCommon.ToInt(rows.Rows[0]["auto_no"]);

            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = autoNo, UserId = user, Name = "C", Relation = "B" }));
            Assert.Equal("C", clsSQL.User_GetFamilyDetails(user).Rows[0]["name"].ToString());

            Assert.True(Function.UpdateFamily(new ObjFamily { Auto_no = autoNo, UserId = user, isDelete = true }));
            Assert.Equal(0, clsSQL.User_GetFamilyDetails(user).Rows.Count);
        }

        [Fact]
        public void ReaderTemplatesAreThoseOfTheFormatAndUser()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "t" + new Random().Next(100000, 999999);
            clsCommon.SQLUpdateCommand("INSERT INTO usertemplate (UserID, FingerIndex, Template, Version) VALUES (@user, 1, 'A9', 9), (@user, 2, 'B10', 10)", new Dictionary<string, object> { ["@user"] = user });

            var v9 = Function.winOFIS_user_template(user);
            Assert.Equal(1, v9.Rows.Count);
            Assert.Equal("A9", v9.Rows[0]["template"].ToString());
            Assert.Equal(user, v9.Rows[0]["u_id"].ToString());
            Assert.Equal("B10", Function.winOFIS_user_template_fp10(user).Rows[0]["template"].ToString());
            Assert.Contains(Function.winOFIS_user_template_fp10().Select(), r => r["u_id"].ToString() == user);

            clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @user", new Dictionary<string, object> { ["@user"] = user });
        }
    }
}
