/*
 * Answers whether the signed-in system user's role holds a named privilege key. Has does all the
 * work: it compares SystemSettings.UserRolesID with the role it last loaded and runs the role and
 * module queries only when the two differ. It keeps the answers in three static fields, then
 * checks the key against them. The nested classes only spell out keys: each property passes its
 * class path and its own name to Has on every read. So a change of role takes effect at the next
 * read without any refresh call.
 */
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.IngressLib
{
    /// <summary>
    /// What the signed-in system user's role may do. Each privilege is a key ("User.View",
    /// "Device.Zone.FireAlarm_Add"), the Privilege of a module in systemmodule: a customised role
    /// holds the modules the role editor stored for it in systemrolemodule, a read-only role
    /// (RolesType 0) the modules named "Enabled" (the view rights the editor ticks for it), a full
    /// right role (RolesType 1) or one marked administrator all. The keys of the role in
    /// SystemSettings.UserRolesID are read once and read again when the role changes.
    /// </summary>
    public static partial class UserPrivilege
    {
        /// <summary>
        /// The role ID the cache was built for. It is null at start, so the first call always
        /// loads, even for an empty role ID.
        /// </summary>
        private static string loadedRole;
        /// <summary>
        /// Role-wide answers from systemrole; either one being true grants every key without
        /// looking at granted.
        /// </summary>
        private static bool isAdministrator, isFullRight;
        /// <summary>
        /// The Privilege texts of the loaded role's modules. The set is replaced as a whole on
        /// reload, never edited in place, and is empty until the first load.
        /// </summary>
        private static HashSet<string> granted = new HashSet<string>();

        /// <summary>True when the current role holds the privilege.</summary>
        public static bool Has(string key)
        {
            // The global:: path is needed because the nested class UserPrivilege.SystemSettings
            // below hides AppLib.IngressLib.SystemSettings inside this class; a plain
            // SystemSettings here would name the nested class, which has no UserRolesID. Null is
            // treated as an empty ID.
            string role = global::AppLib.IngressLib.SystemSettings.UserRolesID ?? string.Empty;
            // The cache reloads only when the role ID changes, so edits to the same role's rows in
            // systemrole or systemrolemodule are not seen until the ID changes.
            if (role != loadedRole)
            {
                // One parameter set serves all three queries.
                Dictionary<string, object> p = new Dictionary<string, object> { { "@role", role.ToInt() } };
                // The result is compared as text, so only exactly "1" counts; "0", an empty result
                // or any other text gives false.
                isAdministrator = clsCommon.SQLGetSingleRecord("SELECT IsAdministrator FROM systemrole WHERE SystemRoleID = @role", p) == "1";
                // RolesType 1 marks a full right role; the same column is read again inside the
                // module query for the read-only case.
                isFullRight = clsCommon.SQLGetSingleRecord("SELECT RolesType FROM systemrole WHERE SystemRoleID = @role", p) == "1";
                HashSet<string> keys = new HashSet<string>();
                // A module counts when systemrolemodule links it to the role with Status 1,
                // matched on ModuleID cast to text. It also counts when it is named 'Enabled' and
                // the role's RolesType is '0'. A read-only role therefore gets both its own stored
                // modules and every 'Enabled' one. The HashSet drops duplicate Privilege texts.
                foreach (DataRow row in clsCommon.SQLDataTable("SELECT m.Privilege FROM systemmodule m WHERE CAST(m.ModuleID AS CHAR) IN (SELECT ModuleID FROM systemrolemodule WHERE SystemRoleID = @role AND Status = 1)" +
                    " OR (m.ModuleName = 'Enabled' AND (SELECT RolesType FROM systemrole WHERE SystemRoleID = @role) = '0')", p).Rows)
                    keys.Add(row["Privilege"].ToString());
                // The new set is built separately and swapped in, and loadedRole is written last.
                // If a query throws, loadedRole keeps its old value and the next call tries the
                // load again.
                granted = keys;
                loadedRole = role;
            }
            // Example: a customised role whose only linked module has Privilege "User.View" gives
            // true for User.View and false for User.AddUser. If the role is marked administrator
            // or has RolesType 1, both are true. The key match is case-sensitive, using the set's
            // default string comparer.
            return isAdministrator || isFullRight || granted.Contains(key);
        }

        /// <summary>
        /// Top-level keys have no class prefix; these three pass only their own names.
        /// </summary>
        public static bool DataSynchronize => Has("DataSynchronize");
        public static bool MigrationWizard => Has("MigrationWizard");
        public static bool QuickSetupWizard => Has("QuickSetupWizard");

        /// <summary>
        /// Each key below is "AccessLevel." plus the property name. A new property must use the
        /// exact Privilege text stored in systemmodule; otherwise it is true only for administrator
        /// and full right roles.
        /// </summary>
        public static class AccessLevel
        {
            public static bool AddAccessGroup => Has("AccessLevel.AddAccessGroup");
            public static bool AddHoliday => Has("AccessLevel.AddHoliday");
            public static bool AddHolidayTimeset => Has("AccessLevel.AddHolidayTimeset");
            public static bool AddTimeset => Has("AccessLevel.AddTimeset");
            public static bool AddVerifyType => Has("AccessLevel.AddVerifyType");
            public static bool EditAccessGroup => Has("AccessLevel.EditAccessGroup");
            public static bool EditAccessGroup_AddAccessControl => Has("AccessLevel.EditAccessGroup_AddAccessControl");
            public static bool EditAccessGroup_RemoveAccessControl => Has("AccessLevel.EditAccessGroup_RemoveAccessControl");
            public static bool EditHoliday => Has("AccessLevel.EditHoliday");
            public static bool EditHolidayTimeset => Has("AccessLevel.EditHolidayTimeset");
            public static bool EditTimeset => Has("AccessLevel.EditTimeset");
            public static bool EditVerifyType => Has("AccessLevel.EditVerifyType");
            public static bool RemoveAccessGroup => Has("AccessLevel.RemoveAccessGroup");
            public static bool RemoveHoliday => Has("AccessLevel.RemoveHoliday");
            public static bool RemoveHolidayTimeset => Has("AccessLevel.RemoveHolidayTimeset");
            public static bool RemoveTimeset => Has("AccessLevel.RemoveTimeset");
            public static bool RemoveVerifyType => Has("AccessLevel.RemoveVerifyType");
            public static bool TransferAccessGroup => Has("AccessLevel.TransferAccessGroup");
            public static bool TransferHoliday => Has("AccessLevel.TransferHoliday");
            public static bool TransferTimeset => Has("AccessLevel.TransferTimeset");
            public static bool TransferVerifyType => Has("AccessLevel.TransferVerifyType");
            /// <summary>
            /// View is a separate key like any other; holding it does not grant the Add, Edit,
            /// Remove or Transfer keys above, nor the reverse.
            /// </summary>
            public static bool View => Has("AccessLevel.View");
        }

        /// <summary>
        /// Keys start with "Attendance.". Names such as ExportSchedular are used as they stand,
        /// because each must equal the stored Privilege text letter for letter.
        /// </summary>
        public static class Attendance
        {
            /// <summary>
            /// Like every key here, "Attendance.AccessData" is true for a full right or
            /// administrator role even when no module carries that text.
            /// </summary>
            public static bool AccessData => Has("Attendance.AccessData");
            public static bool AddClockingSchedule => Has("Attendance.AddClockingSchedule");
            public static bool AddHoliday => Has("Attendance.AddHoliday");
            public static bool AddLeaveType => Has("Attendance.AddLeaveType");
            public static bool AddPayClass => Has("Attendance.AddPayClass");
            public static bool AddRemark => Has("Attendance.AddRemark");
            public static bool AddRoster => Has("Attendance.AddRoster");
            public static bool BatchUpdateRoster => Has("Attendance.BatchUpdateRoster");
            public static bool DownloadRemark => Has("Attendance.DownloadRemark");
            public static bool DownloadTransactionLog => Has("Attendance.DownloadTransactionLog");
            public static bool EditAttendance => Has("Attendance.EditAttendance");
            public static bool EditClockingSchedule => Has("Attendance.EditClockingSchedule");
            public static bool EditHoliday => Has("Attendance.EditHoliday");
            public static bool EditLeaveType => Has("Attendance.EditLeaveType");
            public static bool EditPayClass => Has("Attendance.EditPayClass");
            public static bool EditRemark => Has("Attendance.EditRemark");
            public static bool EditRemarkRateHour => Has("Attendance.EditRemarkRateHour");
            public static bool EditRoster => Has("Attendance.EditRoster");
            public static bool EditUserDutyPlanner => Has("Attendance.EditUserDutyPlanner");
            public static bool ExportAttendance => Has("Attendance.ExportAttendance");
            public static bool ExportAuditData => Has("Attendance.ExportAuditData");
            public static bool ExportPayroll => Has("Attendance.ExportPayroll");
            /// <summary>
            /// ExportPayroll_Edit is its own key and is not implied by ExportPayroll; a role may
            /// hold either one without the other.
            /// </summary>
            public static bool ExportPayroll_Edit => Has("Attendance.ExportPayroll_Edit");
            public static bool ExportSchedular => Has("Attendance.ExportSchedular");
            public static bool GenerateAttendance => Has("Attendance.GenerateAttendance");
            public static bool ImportTransactionLog => Has("Attendance.ImportTransactionLog");
            public static bool PurgeAuditData => Has("Attendance.PurgeAuditData");
            public static bool RemoveClockingSchedule => Has("Attendance.RemoveClockingSchedule");
            public static bool RemoveHoliday => Has("Attendance.RemoveHoliday");
            public static bool RemoveLeaveType => Has("Attendance.RemoveLeaveType");
            public static bool RemovePayClass => Has("Attendance.RemovePayClass");
            public static bool RemoveRemark => Has("Attendance.RemoveRemark");
            public static bool RemoveRoster => Has("Attendance.RemoveRoster");
            public static bool RemoveTransactionLog => Has("Attendance.RemoveTransactionLog");
            public static bool RosterAddUser => Has("Attendance.RosterAddUser");
            public static bool RunScheduledExportJob => Has("Attendance.RunScheduledExportJob");
            public static bool SearchAuditData => Has("Attendance.SearchAuditData");
            /// <summary>
            /// The TemplateConfiguration keys cover three areas (Payroll, TemplateDetails and
            /// TemplateSummary), each with Add, Delete and Edit, plus one View; every key is
            /// checked separately.
            /// </summary>
            public static bool TemplateConfiguration_Payroll_Add => Has("Attendance.TemplateConfiguration_Payroll_Add");
            public static bool TemplateConfiguration_Payroll_Delete => Has("Attendance.TemplateConfiguration_Payroll_Delete");
            public static bool TemplateConfiguration_Payroll_Edit => Has("Attendance.TemplateConfiguration_Payroll_Edit");
            public static bool TemplateConfiguration_TemplateDetails_Add => Has("Attendance.TemplateConfiguration_TemplateDetails_Add");
            public static bool TemplateConfiguration_TemplateDetails_Delete => Has("Attendance.TemplateConfiguration_TemplateDetails_Delete");
            public static bool TemplateConfiguration_TemplateDetails_Edit => Has("Attendance.TemplateConfiguration_TemplateDetails_Edit");
            public static bool TemplateConfiguration_TemplateSummary_Add => Has("Attendance.TemplateConfiguration_TemplateSummary_Add");
            public static bool TemplateConfiguration_TemplateSummary_Delete => Has("Attendance.TemplateConfiguration_TemplateSummary_Delete");
            public static bool TemplateConfiguration_TemplateSummary_Edit => Has("Attendance.TemplateConfiguration_TemplateSummary_Edit");
            public static bool TemplateConfiguration_View => Has("Attendance.TemplateConfiguration_View");
            public static bool UploadRemark => Has("Attendance.UploadRemark");
            /// <summary>
            /// Attendance.View is one key and does not unlock TemplateConfiguration_View above,
            /// which is checked on its own.
            /// </summary>
            public static bool View => Has("Attendance.View");
            public static bool ViewScheduledExportJob => Has("Attendance.ViewScheduledExportJob");
        }

        /// <summary>
        /// Keys start with "Device."; the nested Zone class adds a second level, so its keys start
        /// with "Device.Zone.".
        /// </summary>
        public static class Device
        {
            /// <summary>
            /// Each read is a fresh Has call, so testing the same right several times in a row
            /// repeats only the role ID comparison and the set lookup, not the queries.
            /// </summary>
            public static bool ActivateDevice => Has("Device.ActivateDevice");
            public static bool AddDevice => Has("Device.AddDevice");
            public static bool AddSMS => Has("Device.AddSMS");
            public static bool ClearAllDeviceData => Has("Device.ClearAllDeviceData");
            public static bool ClearAllTransactionLog => Has("Device.ClearAllTransactionLog");
            public static bool ClearSMS => Has("Device.ClearSMS");
            public static bool ClearSystemAdmin => Has("Device.ClearSystemAdmin");
            public static bool DeleteDevice => Has("Device.DeleteDevice");
            public static bool DeleteSMS => Has("Device.DeleteSMS");
            public static bool DeleteTerminalMultimedia => Has("Device.DeleteTerminalMultimedia");
            public static bool DownloadDeviceSetting => Has("Device.DownloadDeviceSetting");
            public static bool DownloadOPLog => Has("Device.DownloadOPLog");
            public static bool EditDeviceSetting => Has("Device.EditDeviceSetting");
            public static bool EnableDisableDevice => Has("Device.EnableDisableDevice");
            public static bool ExportDeviceInfo => Has("Device.ExportDeviceInfo");
            public static bool PowerOffDevice => Has("Device.PowerOffDevice");
            public static bool RebootDevice => Has("Device.RebootDevice");
            public static bool ResetAuxiliary => Has("Device.ResetAuxiliary");
            public static bool ResetNormalOpenTimezone => Has("Device.ResetNormalOpenTimezone");
            public static bool ScanDevice => Has("Device.ScanDevice");
            public static bool SearchEvent => Has("Device.SearchEvent");
            public static bool SearchOPLog => Has("Device.SearchOPLog");
            public static bool SynchronizeDateTime => Has("Device.SynchronizeDateTime");
            public static bool TurnOffAlarm => Has("Device.TurnOffAlarm");
            public static bool UpdateSMS => Has("Device.UpdateSMS");
            public static bool UpdateTerminalMultimedia => Has("Device.UpdateTerminalMultimedia");
            public static bool UploadDeviceSetting => Has("Device.UploadDeviceSetting");
            public static bool UploadDeviceTA => Has("Device.UploadDeviceTA");
            public static bool UploadSMS => Has("Device.UploadSMS");
            public static bool UploadTerminalMultimedia => Has("Device.UploadTerminalMultimedia");
            /// <summary>
            /// Device.View is checked apart from the Device.Zone keys; holding one grants nothing
            /// of the other.
            /// </summary>
            public static bool View => Has("Device.View");

            /// <summary>
            /// The Zone keys name five families (Antipassback, FireAlarm, FirstCardUnlock,
            /// Interlocking and the multi-card groups), each with its own actions.
            /// </summary>
            public static class Zone
            {
                /// <summary>
                /// Example: Antipassback_Add calls Has("Device.Zone.Antipassback_Add"), so the
                /// module's Privilege must hold that full three-part text, not "Antipassback_Add"
                /// alone.
                /// </summary>
                public static bool Antipassback_Add => Has("Device.Zone.Antipassback_Add");
                public static bool Antipassback_AddDevice => Has("Device.Zone.Antipassback_AddDevice");
                public static bool Antipassback_Edit => Has("Device.Zone.Antipassback_Edit");
                public static bool Antipassback_Remove => Has("Device.Zone.Antipassback_Remove");
                public static bool Antipassback_RemoveDevice => Has("Device.Zone.Antipassback_RemoveDevice");
                public static bool FireAlarm_Add => Has("Device.Zone.FireAlarm_Add");
                public static bool FireAlarm_AddDevice => Has("Device.Zone.FireAlarm_AddDevice");
                public static bool FireAlarm_Edit => Has("Device.Zone.FireAlarm_Edit");
                public static bool FireAlarm_Remove => Has("Device.Zone.FireAlarm_Remove");
                public static bool FireAlarm_RemoveDevice => Has("Device.Zone.FireAlarm_RemoveDevice");
                public static bool FirstCardUnlock_Add => Has("Device.Zone.FirstCardUnlock_Add");
                public static bool FirstCardUnlock_Door => Has("Device.Zone.FirstCardUnlock_Door");
                public static bool FirstCardUnlock_Edit => Has("Device.Zone.FirstCardUnlock_Edit");
                public static bool FirstCardUnlock_Remove => Has("Device.Zone.FirstCardUnlock_Remove");
                public static bool FirstCardUnlock_Timeset => Has("Device.Zone.FirstCardUnlock_Timeset");
                public static bool FirstCardUnlock_User => Has("Device.Zone.FirstCardUnlock_User");
                public static bool Interlocking_Add => Has("Device.Zone.Interlocking_Add");
                public static bool Interlocking_AddDevice => Has("Device.Zone.Interlocking_AddDevice");
                public static bool Interlocking_Edit => Has("Device.Zone.Interlocking_Edit");
                public static bool Interlocking_Remove => Has("Device.Zone.Interlocking_Remove");
                public static bool Interlocking_RemoveDevice => Has("Device.Zone.Interlocking_RemoveDevice");
                /// <summary>
                /// MultiCardCombinationGroup and MultiCardUserGroup are separate key families; the
                /// Add of one does not imply the Add of the other.
                /// </summary>
                public static bool MultiCardCombinationGroup_Add => Has("Device.Zone.MultiCardCombinationGroup_Add");
                public static bool MultiCardCombinationGroup_Door => Has("Device.Zone.MultiCardCombinationGroup_Door");
                public static bool MultiCardCombinationGroup_Edit => Has("Device.Zone.MultiCardCombinationGroup_Edit");
                public static bool MultiCardCombinationGroup_Remove => Has("Device.Zone.MultiCardCombinationGroup_Remove");
                public static bool MultiCardCombinationGroup_UserGroup => Has("Device.Zone.MultiCardCombinationGroup_UserGroup");
                public static bool MultiCardUserGroup_Add => Has("Device.Zone.MultiCardUserGroup_Add");
                public static bool MultiCardUserGroup_Edit => Has("Device.Zone.MultiCardUserGroup_Edit");
                public static bool MultiCardUserGroup_Remove => Has("Device.Zone.MultiCardUserGroup_Remove");
            }
        }

        /// <summary>
        /// Keys start with "Door.". Names such as AddDevice, RemoveDevice, SearchEvent and
        /// PlaybackCCTV also occur in other classes, but the prefix keeps each key distinct, so
        /// Door.SearchEvent and Device.SearchEvent are granted separately.
        /// </summary>
        public static class Door
        {
            public static bool AddDevice => Has("Door.AddDevice");
            public static bool AddDoor => Has("Door.AddDoor");
            public static bool AddDoorGroup => Has("Door.AddDoorGroup");
            public static bool AddIPCamera => Has("Door.AddIPCamera");
            /// <summary>
            /// The Permenant names are used as they stand, since the key text must match the stored
            /// Privilege exactly.
            /// </summary>
            public static bool AddPermenantDoorOpenCloseHolidayTimezone => Has("Door.AddPermenantDoorOpenCloseHolidayTimezone");
            public static bool AddPermenantDoorOpenCloseTimezone => Has("Door.AddPermenantDoorOpenCloseTimezone");
            public static bool EditDoorGroup => Has("Door.EditDoorGroup");
            public static bool EditDoorSetting => Has("Door.EditDoorSetting");
            public static bool EditPermenantDoorOpenCloseHolidayTimezone => Has("Door.EditPermenantDoorOpenCloseHolidayTimezone");
            public static bool EditPermenantDoorOpenCloseTimezone => Has("Door.EditPermenantDoorOpenCloseTimezone");
            public static bool PlaybackCCTV => Has("Door.PlaybackCCTV");
            public static bool RemoveDevice => Has("Door.RemoveDevice");
            public static bool RemoveDoor => Has("Door.RemoveDoor");
            public static bool RemoveDoorGroup => Has("Door.RemoveDoorGroup");
            public static bool RemoveIPCamera => Has("Door.RemoveIPCamera");
            public static bool RemovePermenantDoorOpenCloseHolidayTimezone => Has("Door.RemovePermenantDoorOpenCloseHolidayTimezone");
            public static bool RemovePermenantDoorOpenCloseTimezone => Has("Door.RemovePermenantDoorOpenCloseTimezone");
            public static bool ResetDoorAccessGroup => Has("Door.ResetDoorAccessGroup");
            public static bool SearchEvent => Has("Door.SearchEvent");
            public static bool ShowLiveView => Has("Door.ShowLiveView");
            public static bool View => Has("Door.View");
        }

        /// <summary>
        /// Keys start with "Monitoring."; ShowLiveView and PlaybackCCTV here are separate from the
        /// Door keys of the same names.
        /// </summary>
        public static class Monitoring
        {
            public static bool AddRemoveDoor => Has("Monitoring.AddRemoveDoor");
            public static bool AddVisualMap => Has("Monitoring.AddVisualMap");
            public static bool BRASARIX => Has("Monitoring.BRASARIX");
            public static bool DoorAlarmReset => Has("Monitoring.DoorAlarmReset");
            public static bool DoorSettings => Has("Monitoring.DoorSettings");
            public static bool EditVisualMap => Has("Monitoring.EditVisualMap");
            public static bool HealthScreening => Has("Monitoring.HealthScreening");
            /// <summary>
            /// OpenDoorRemote and RemoteOpenDoor are two separate keys; a role may hold one and not
            /// the other.
            /// </summary>
            public static bool OpenDoorRemote => Has("Monitoring.OpenDoorRemote");
            public static bool PlaybackCCTV => Has("Monitoring.PlaybackCCTV");
            public static bool RemoteCloseDoor => Has("Monitoring.RemoteCloseDoor");
            public static bool RemoteOpenDoor => Has("Monitoring.RemoteOpenDoor");
            public static bool RemoveVisualMap => Has("Monitoring.RemoveVisualMap");
            public static bool SetBackground => Has("Monitoring.SetBackground");
            public static bool ShowLiveView => Has("Monitoring.ShowLiveView");
            /// <summary>
            /// Monitoring.View can be held without HealthScreening or any door action in this
            /// class.
            /// </summary>
            public static bool View => Has("Monitoring.View");
        }

        /// <summary>
        /// Keys start with "Report."; this class has no View key and holds only these four.
        /// </summary>
        public static class Report
        {
            public static bool GenerateReport => Has("Report.GenerateReport");
            public static bool ReportSchedular => Has("Report.ReportSchedular");
            public static bool RunScheduledReportJob => Has("Report.RunScheduledReportJob");
            public static bool ViewScheduledReportJob => Has("Report.ViewScheduledReportJob");
        }

        /// <summary>
        /// Within UserPrivilege, SystemSettings means this nested class, which is why Has reaches
        /// the settings class through global::. Its keys start with "SystemSettings.".
        /// </summary>
        public static class SystemSettings
        {
            public static bool Activity => Has("SystemSettings.Activity");
            public static bool Alarm => Has("SystemSettings.Alarm");
            public static bool CompanyInfo => Has("SystemSettings.CompanyInfo");
            public static bool DatabaseConfiguration => Has("SystemSettings.DatabaseConfiguration");
            public static bool Email => Has("SystemSettings.Email");
            public static bool Epicamera => Has("SystemSettings.Epicamera");
            public static bool FieldCustomize => Has("SystemSettings.FieldCustomize");
            public static bool Milestone => Has("SystemSettings.Milestone");
            public static bool Sound => Has("SystemSettings.Sound");
            /// <summary>
            /// The key uses SystemParamenterSettings as written, letter for letter.
            /// </summary>
            public static bool SystemParamenterSettings => Has("SystemSettings.SystemParamenterSettings");
            public static bool UserAccount => Has("SystemSettings.UserAccount");
            public static bool UserRoles => Has("SystemSettings.UserRoles");
            public static bool VMSLicenseInformation => Has("SystemSettings.VMSLicenseInformation");
            /// <summary>
            /// SystemSettings.View alone grants none of the other keys in this class.
            /// </summary>
            public static bool View => Has("SystemSettings.View");
            public static bool VisitorRole => Has("SystemSettings.VisitorRole");
            public static bool WDMSConfiguration => Has("SystemSettings.WDMSConfiguration");
            public static bool WelbeRixCloudConfiguration => Has("SystemSettings.WelbeRixCloudConfiguration");
        }

        /// <summary>
        /// Keys start with "User."; ImportFromUBS, ExportUserToUSB and ReadUserFromUSB are three
        /// distinct keys, each matched exactly.
        /// </summary>
        public static class User
        {
            public static bool AddCard => Has("User.AddCard");
            public static bool AddDepartment => Has("User.AddDepartment");
            public static bool AddUser => Has("User.AddUser");
            public static bool BatchCreateUser => Has("User.BatchCreateUser");
            public static bool BatchUpdateUser => Has("User.BatchUpdateUser");
            public static bool DownloadUser => Has("User.DownloadUser");
            public static bool EditAccessGroup => Has("User.EditAccessGroup");
            public static bool EditCard => Has("User.EditCard");
            public static bool EditDepartment => Has("User.EditDepartment");
            public static bool EditUser => Has("User.EditUser");
            public static bool ExportUser => Has("User.ExportUser");
            public static bool ExportUserToUSB => Has("User.ExportUserToUSB");
            public static bool ImportFromAD => Has("User.ImportFromAD");
            public static bool ImportFromFile => Has("User.ImportFromFile");
            public static bool ImportFromUBS => Has("User.ImportFromUBS");
            public static bool PayRateAndType => Has("User.PayRateAndType");
            public static bool ReadUserFromUSB => Has("User.ReadUserFromUSB");
            public static bool RegisterFP => Has("User.RegisterFP");
            public static bool RemoveCard => Has("User.RemoveCard");
            public static bool RemoveCurrentUser => Has("User.RemoveCurrentUser");
            public static bool RemoveDepartment => Has("User.RemoveDepartment");
            public static bool RemoveDeviceUser => Has("User.RemoveDeviceUser");
            public static bool RemoveFP => Has("User.RemoveFP");
            public static bool RunScheduledUserJob => Has("User.RunScheduledUserJob");
            public static bool Search => Has("User.Search");
            public static bool SearchEvent => Has("User.SearchEvent");
            public static bool TimeAttendance => Has("User.TimeAttendance");
            public static bool UploadUser => Has("User.UploadUser");
            public static bool UploadUserTA => Has("User.UploadUserTA");
            public static bool UserSchedular => Has("User.UserSchedular");
            public static bool VerifyFP => Has("User.VerifyFP");
            /// <summary>
            /// User.View is separate from User.Search and User.SearchEvent; each right is tested on
            /// its own.
            /// </summary>
            public static bool View => Has("User.View");
            /// <summary>
            /// ViewQRCode and ViewScheduledUserJob are distinct from View, so a customised role
            /// that holds only User.View gets false for both.
            /// </summary>
            public static bool ViewQRCode => Has("User.ViewQRCode");
            public static bool ViewScheduledUserJob => Has("User.ViewScheduledUserJob");
        }
    }
}
