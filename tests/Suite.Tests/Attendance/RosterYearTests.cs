/*
 * Tests the roster screens' handling of years against the local database. It covers laying out
 * next year's calendar, loading a saved year as twelve month rows, the year list, and holidays by
 * year. It also covers a roster's user list and carrying a roster's data and users across an ID
 * change. UseMariaDb points the static SystemSettings at the test database, and every database
 * test calls it first. Rows are created under a random ID (a letter plus eight hex characters of a
 * GUID) or a fixed number used by one test only, and finally blocks delete by that key.
 */
using System;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.Attendance
{
    /// <summary>The roster screens' year list and next-year calendar, against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class RosterYearTests
    {
        /// <summary>
        /// SystemSettings is static, so each database test calls this before its first clsSQL or
        /// Function call.
        /// </summary>
        static void UseMariaDb()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
        }

        [Fact]
        public void OpeningARosterLaysOutNextYearsCalendarOnce()
        {
            UseMariaDb();
            // A fresh ID each run means the roster starts with no next-year calendar, which the
            // assertion below confirms.
            string id = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(clsSQL.Roster_Create(id, id, "", 0));
            // Next year comes from the clock, so the test follows whatever the current year is.
            int nextYear = DateTime.Now.Year + 1;
            Assert.False(clsSQL.Roster_CheckCalendarExisted(id, nextYear));

            // Called twice on purpose: the second call must find the year already laid out and add
            // no rows.
            clsFuncs.Roster_CheckNextYear(id, 0);
            clsFuncs.Roster_CheckNextYear(id, 0);

            DataTable days = clsSQL.Roster_GetRosterCalendarDisplay(id, new DateTime(nextYear, 1, 1), new DateTime(nextYear, 12, 31));
            // One row per month: exactly 12 rows show the year was laid out once and the second
            // call added nothing.
            Assert.Equal(12, days.Rows.Count);
        }

        [Fact]
        public void TheRosterPageLoadsTheDaysItSavedAsTwelveMonths()
        {
            UseMariaDb();
            string id = "Y" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // These are only initial values; Get_CurrentYearStartEnd overwrites all three through
            // ref.
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;
            bool isLeapYear = false;
            try
            {
                // Lays out the roster's 2032 calendar, so the update below has an existing March
                // row to write into.
                Assert.True(clsSQL.Roster_Weekly_Create_Simple(id, 2032));
                // pnlRoster's save of a day (SaveCalendarSetting_UpdateSingleDay): its shift, user and event.
                Assert.True(clsSQL.Roster_Calendar_UpdateMultiRecord(id, new DateTime(2032, 3, 5), new[] { "班DE5", "日DE5", "選DE5" }, new[] { "3", "(默認)", "(默認)" }));

                // pnlRoster's load (pnlRoster.Load): the year's months found by YearImposed and RosterMonth, then its own W1..W31.
                clsFuncs.Get_CurrentYearStartEnd(2032, ref start, ref end, ref isLeapYear);
                DataTable dt = clsSQL.Roster_GetRosterCalendarDisplay(id, start, end);
                // The page adds W1..W31 columns whose default is the day number, for example W5
                // holds 5. Adding them in memory changes neither the row count nor the saved
                // cells.
                for (int day = 1; day <= 31; day++) dt.Columns.Add(new DataColumn("W" + day, typeof(int)) { DefaultValue = day });
                Assert.Equal(12, dt.Rows.Count);
                // The year and month columns are compared as strings in the DataTable filter.
                DataRow march = dt.Select("YearImposed = '2032' AND RosterMonth = '3'")[0];
                // The three day-5 cells come back exactly as written, including the default marker
                // text.
                Assert.Equal(new object[] { "3", "(默認)", "(默認)" }, new[] { march["班DE5"], march["日DE5"], march["選DE5"] });
            }
            finally
            {
                // Calendar rows are deleted from both rostercalendar, by RosterID, and
                // Atnd_RosterCalendar, by RosterCode.
                var p = new System.Collections.Generic.Dictionary<string, object> { ["@id"] = id };
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM Atnd_RosterCalendar WHERE RosterCode = @id", p);
            }
        }

        [Fact]
        public void NoRosterChosenLaysOutNothing()
        {
            UseMariaDb();
            // 0 stands for no roster chosen; no calendar may appear, and the check then asks about
            // roster "0" for next year.
            clsFuncs.Roster_CheckNextYear(0, 0);
            Assert.False(clsSQL.Roster_CheckCalendarExisted("0", DateTime.Now.Year + 1));
        }

        [Fact]
        public void TheYearListEndsWithTheNextYear()
        {
            // Needs no database. The list for 2026 must include 2026 with matching text and must
            // end at 2027.
            var years = clsFuncs.List_GetYear(2026);
            Assert.Equal(2027, years.Last().YearNo);
            Assert.Contains(years, y => y.YearNo == 2026 && y.YearText == "2026");
        }

        [Fact]
        public void AYearsHolidaysAreThoseOverlappingIt()
        {
            UseMariaDb();
            // The actual dates are built under the calendar setting, so Gregorian is fixed before
            // Convert_ToActualDateTime runs.
            SystemSettings.Calendar = CalendarType.Gregorian;
            string name = "H" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The holiday list's save (pnlHolidayList.Lost.cs) of 31 December to 1 January, both typed in the list's year 2030.
            Assert.True(clsSQL.Holiday_Create(name, clsFuncs.Convert_ToActualDateTime(2030, 12, 31), clsFuncs.Convert_ToActualDateTime(2030, 1, 1)));
            try
            {
                // Both dates were built in 2030 with the end before the start, yet the test
                // expects the holiday under both 2030 and 2031. So such a range counts as running
                // into the next year, and it must not show under 2029.
                Assert.Contains(Function.Attendance_GetHoliday("2030").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
                Assert.Contains(Function.Attendance_GetHoliday("2031").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
                Assert.DoesNotContain(Function.Attendance_GetHoliday("2029").Rows.Cast<DataRow>(), r => r["Name"].ToString() == name);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM holiday WHERE Name = @name", new System.Collections.Generic.Dictionary<string, object> { { "@name", name } });
            }
        }

        [Fact]
        public void TheShiftRostersUserListReadsItsUsersIDsNamesDepartmentAndGroup()
        {
            UseMariaDb();
            // One dictionary carries both parameters: @id as a string for the user ID and duty
            // group, and @dept as an int for the department key.
            var p = new System.Collections.Generic.Dictionary<string, object> { ["@id"] = "1330001", ["@dept"] = 1330001 };
            try
            {
                // The department is inserted first, so the user's DepartmentID resolves to
                // DEPARTMENTNAME in the roster's user list.
                clsCommon.SQLUpdateCommand("INSERT INTO department (DepartmentID, DepartmentName) VALUES (@dept, 'Dept 1330001')", p);
                // DutyGroup '1330001' is what places this user on roster 1330001.
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, LastName, EmployeeID, DepartmentID, DutyGroup) VALUES (@id, 'Ann', 'Lee', 'E1330001', @dept, '1330001')", p);

                // pnlRosterShift.RosterShift_GetUserDisplay(1330001): the roster's users, each read under the DBField names.
                DataTable dt = Function.Roster_GetUser(1330001.ToString());
                // Assert.Single also fails if rows left by an earlier run share the roster number.
                DataRow user = Assert.Single(dt.Rows.Cast<DataRow>());
                // Columns are read under upper-case names: UserID comes back as ENROLLNUMBER and
                // EmployeeID as ENROLLCODE.
                Assert.Equal(new[] { "1330001", "E1330001", "Ann", "Lee", "Dept 1330001" },
                    new[] { "ENROLLNUMBER", "ENROLLCODE", "NAME", "LASTNAME", "DEPARTMENTNAME" }.Select(c => user[c].ToString()).ToArray());
                // USERGROUP_ID carries the duty group and is compared as a number.
                Assert.Equal(1330001, clsCommon.ToInt(user["USERGROUP_ID"]));
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @id", p);
                clsCommon.SQLUpdateCommand("DELETE FROM department WHERE DepartmentID = @dept", p);
            }
        }

        [Fact]
        public void ARosterGivenANewIDOnTheRosterPageIsReloadedUnderIt()
        {
            UseMariaDb();
            var p = new System.Collections.Generic.Dictionary<string, object> { ["@old"] = "1395001", ["@new"] = "1395002" };
            try
            {
                // Fixed IDs: 1395001 is the old ID and 1395002 the new one.
                Assert.True(clsSQL.Roster_Create("1395001", "s38u Roster", "", 0));
                // pnlRoster.Apply Update_ChangeRosterID: the ID typed in txtRosterID, then UpdateNavigatorItemID.
                Assert.True(clsSQL.Roster_UpdateSingleRecord("1395001", "ROSTER_ID", "1395002"));
                // The arguments are new then old: the roster row's ID changes first, then this
                // call moves what still refers to the old ID.
                clsSQL.Roster_UpdateRosterID("1395002", "1395001");

                // pnlRoster.Load's load of the roster under its new ID.
                Assert.Equal("s38u Roster", Assert.Single(clsSQL.Roster_GetAllInfo("1395002").Rows.Cast<DataRow>())["RosterName"].ToString());
                // Nothing may remain under the old ID once the rename is done.
                Assert.Empty(clsSQL.Roster_GetAllInfo("1395001").Rows);
            }
            finally
            {
                // Both IDs are deleted, so cleanup works however far the rename got.
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID IN (@old, @new)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID IN (@old, @new)", p);
            }
        }

        [Fact]
        public void TheUsersOfARosterGivenANewIDAreListedUnderItOnTheRosterPage()
        {
            UseMariaDb();
            var p = new System.Collections.Generic.Dictionary<string, object> { ["@old"] = "1415001", ["@new"] = "1415002", ["@u"] = "1415001" };
            try
            {
                Assert.True(clsSQL.Roster_Create("1415001", "s38r3 Roster", "", 0));
                // User_AddNewUser creates the user with its second argument empty, before the user
                // is linked to the roster.
                Assert.True(clsSQL.User_AddNewUser(new AppLib.model.ObjUser { sUserID = "1415001", sUsername = "s38r3 Ann" }, ""));
                // pnlUser's save of the user's roster (UserInfo_UpdateSingleRecord "RosterID").
                Assert.True(clsSQL.UserInfo_UpdateSingleRecord("1415001", "RosterID", "", "1415001", DbType.String));
                // pnlRoster.Apply Update_ChangeRosterID, then UpdateNavigatorItemID.
                Assert.True(clsSQL.Roster_UpdateSingleRecord("1415001", "ROSTER_ID", "1415002"));
                // The same two-step rename as above, new ID first; the user's RosterID must follow
                // it.
                clsSQL.Roster_UpdateRosterID("1415002", "1415001");

                // pnlRoster's user list of the roster under its new ID.
                Assert.Equal("1415001", Assert.Single(Function.Roster_GetUser("1415002").Rows.Cast<DataRow>())["UserID"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID IN (@old, @new)", p);
                clsCommon.SQLUpdateCommand("DELETE FROM rostercalendar WHERE RosterID IN (@old, @new)", p);
                // The user is removed from both users and userinfo, the two tables these calls
                // write to.
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userinfo WHERE UserID = @u", p);
            }
        }

        [Fact]
        public void TheAutoSchedulesAlternateRestDayAppliedOnTheRosterPageIsReloadedForTheDialog()
        {
            UseMariaDb();
            var p = new System.Collections.Generic.Dictionary<string, object> { ["@id"] = "1395003" };
            try
            {
                Assert.True(clsSQL.Roster_Create("1395003", "s38u Auto", "", 0));
                // pnlRoster.Apply's Apply after the auto-schedule dialog's OK (Saturday, the dialog's ID 6).
                Assert.True(clsSQL.Roster_UpdateSingleRecord("1395003", "AutoSche_DayType", "1"));
                Assert.True(clsSQL.Roster_UpdateSingleRecord("1395003", "AutoSche_Sche_1", "S1"));
                // The rest day is stored as the text "6", the dialog's ID for Saturday.
                Assert.True(clsSQL.Roster_UpdateSingleRecord("1395003", "AutoSche_Restday", "6"));

                // pnlRoster.Load's load, whose sAutoSche_Restday the dialog (AutoSchedule) selects again.
                DataRow roster = Assert.Single(clsSQL.Roster_GetAllInfo("1395003").Rows.Cast<DataRow>());
                // The load must give back the same "6", so the dialog can select Saturday again.
                Assert.Equal("6", roster["AutoSchedule_Rest"].ToString());
                Assert.Equal("S1", roster["AutoSchedule_Schedule_1"].ToString());
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM roster WHERE RosterID = @id", p);
            }
        }
    }
}
