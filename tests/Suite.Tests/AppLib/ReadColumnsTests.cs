/*
 * Checks that AppLib's list and table reads return the columns and properties the screens bind to,
 * against the MySQL test database set through the static SystemSettings. Some checks create a
 * device or leave type under a unique name and remove it in a finally block. Others inspect the
 * property descriptors of the list item types through TypeDescriptor, the same lookup data binding
 * uses for display and value members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.AppLibTests
{
    /// <summary>AppLib's reads return the columns their screens read, from the schema's tables.</summary>
    [Collection("SystemSettings")]
    public class ReadColumnsTests
    {
        [Fact]
        public void TheUploadTerminalListCloudLoginAndRoleModulesReturnTheColumnsTheirScreensRead()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            string name = "sweep" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The unique name is passed twice, and SerialNumber reads back as it; the returned ID
            // is the key for the terminal lookup and the cleanup.
            long device = Function.InsertDevice_WithDeviceGroup("10.1.2.3", "", 4370, name, "0", name, 0, "0", "1", 1, "", 0);
            try
            {
                // wUploadUserSMS: the terminal of a ticked node, by its ID.
                DataRow[] rows = clsFuncs.GetSMSTerminalList().Select("ID = '" + device + "'");
                Assert.Single(rows);
                Assert.Equal("TCP", rows[0]["TerminalType"].ToString());
                Assert.Equal("10.1.2.3", rows[0]["InnerIP"].ToString());
                // ActivationID reads back as the device's own ID.
                Assert.Equal(device.ToString(), rows[0]["ActivationID"].ToString());
                Assert.Equal(name, rows[0]["SerialNumber"].ToString());
                // pnlTASetting: the time-attendance login's download marker.
                DataTable login = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance);
                Assert.True(login.Columns.Contains("UpdateInfoDatetime") && login.Columns.Contains("LastLogID"));
                // Role: the role's modules, filtered as its tree checks them.
                Assert.Empty(clsFuncs.GetSystemUserRoleGroupModuleDetailsByRolesID("-1").Select("ModuleID=1 and Value=1"));
                // winUserDutyBatch: the numbered users (numbered by a session variable before, which the connector refused).
                Assert.Contains(Function.Attendance_GetUsers(string.Empty, name).Columns.Cast<DataColumn>(), c => c.ColumnName == "No");
            }
            finally
            {
                // The device is deleted by the ID returned when it was inserted.
                clsCommon.SQLUpdateCommand("DELETE FROM device WHERE DeviceID = @id", new Dictionary<string, object> { ["@id"] = device });
            }
        }

        [Fact]
        public void TheUserAndRosterPickListsHaveTheMembersTheirScreensBind()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // Each list with the display and value members its screens set (AddNewUser, pnlUser, winMultipleChange,
            // ReadFromFile/USB/AD, ImportFromDevice, pnlRoster, pnlRosterShift, winUserDutyBatch, winRosterBatch, ExportToDevice).
            var bound = new List<Tuple<System.Collections.IList, string[]>>
            {
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetPrivilege(), new[] { "PrivilegeName", "PrivilegeID", "de", "lic", "UsergroupName" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetAllPayClass(), new[] { "PayClassName", "PayClassID", "PayClass", "description", "value" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetMaritalStatus(), new[] { "NAME", "ID", "DisplayName", "ValueMember" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetAllRoster(), new[] { "GroupName", "GroupID", "RosterGroupID", "sName", "iGroupRosterID", "hName", "hID", "sDescription", "idRoster", "dpName", "dpLic" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetPayType(), new[] { "PayTypeName", "PayTypeID", "payDescr", "payLic" }),
                Tuple.Create((System.Collections.IList)Function.List_GetAllAccess(), new[] { "NAME", "Acc_Timezone_ID" }),
                Tuple.Create((System.Collections.IList)Function.List_GetDepartment(), new[] { "DeptName", "DeptID", "sDescription", "idDepartment", "section", "deptID" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetYear(2026), new[] { "YearList", "Year", "Text", "Value" }),
                Tuple.Create((System.Collections.IList)clsFuncs.List_GetAllLeaveType(), new[] { "LeaveTypeName", "LeaveTypeID", "sLean", "iLean" }),
                Tuple.Create((System.Collections.IList)Function.List_GetUserRecentTimeOption(), new[] { "TimeValue", "TimeKey" }),
            };
            // The item type is the list's generic argument, Find with ignoreCase true matches a
            // member whatever its case, and the member name becomes the failure message.
            foreach (var list in bound)
                foreach (string member in list.Item2)
                    Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(list.Item1.GetType().GetGenericArguments()[0]).Find(member, true) != null, member);
            // List_GetYear(2026) ends with 2027, whose Year is the number and YearList the same
            // number as text.
            var year = clsFuncs.List_GetYear(2026).Last();
            Assert.Equal(2027, year.Year);
            Assert.Equal("2027", year.YearList);
        }

        [Fact]
        public void TheSchedulerListsZoneEventAndUserLeavePickersHaveWhatTheirScreensBind()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // pnlExportSchedular's and pnlReportScheduler's imgEnabled columns.
            Assert.True(Function.GetAllExportScheduler_All().Columns.Contains("imgEnabled"));
            Assert.True(Function.GetAllReportScheduler(string.Empty).Columns.Contains("imgEnabled"));
            // pnlZoneDevice's trigger conditions: display and value members of its AppLib.model.EventType items.
            var eventType = System.ComponentModel.TypeDescriptor.GetProperties(typeof(AppLib.model.EventType));
            // A null from Find would mean binding cannot resolve the NAME display member or the
            // COL_EVENT_TYPE value member.
            Assert.NotNull(eventType.Find(AppLib.Constants.SYMBOL.NAME, true));
            Assert.NotNull(eventType.Find(AppLib.Constants.DeviceManagement.COL_EVENT_TYPE, true));
            // pnlUser's schedule pickers: ScheduleStore.COL_SCHEDULE on its AppLib.model.Schedule items.
            Assert.NotNull(System.ComponentModel.TypeDescriptor.GetProperties(typeof(AppLib.model.Schedule)).Find(AppLib.model.ScheduleStore.COL_SCHEDULE, true));
            // pnlUser's leave type picker returns the leave type's ID (its value member iLeaveTypeCode).
            string name = "sweep" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // pnlLeaveType's Add.
            long id = clsSQL.LeaveType_Create(name, "");
            try
            {
                // Single both finds the new leave type by name and proves the name is listed once;
                // its iLeaveTypeCode must equal the ID LeaveType_Create returned.
                Assert.Equal(id, clsFuncs.List_GetAllLeaveType().Single(l => l.sLeaveTypeName == name).iLeaveTypeCode);
            }
            finally
            {
                clsSQL.LeaveType_Remove(id.ToString());
            }
        }
    }
}
