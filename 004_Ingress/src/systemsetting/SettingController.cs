namespace Ingress.systemsetting
{
    /// <summary>
    /// The IDs of the system settings tree's nodes. SystemManagement builds its tree with them and
    /// opens the panel of the node selected; the group nodes take 5, 8, 13 and 16, the leaves
    /// under the root 20, 22 and 23, and the settings number on in the tree's order between them.
    /// </summary>
    public class SettingController
    {
        public static class DefaultSystemSetting
        {
            public const int DatabaseSetting = 1;
            public const int GeneralSetting = 2;
            public const int CustomFieldsManagement = 3;
            public const int CompanyInfo = 4;
            public const int SystemUser = 6;
            public const int SystemUser_Roles = 7;
            public const int EventSetting_Alarm = 9;
            public const int EventSetting_Sound = 10;
            public const int EventSetting_Email = 11;
            public const int Activity = 12;
            public const int Milestone = 14;
            public const int Epicamera = 15;
            public const int VisitorRole = 17;
            public const int VisitorType = 18;
            public const int LicenseInfo = 19;
            public const int WDMS = 20;
            public const int ActivitySetting = 22;
            public const int VMSSetting = 23;
        }
    }
}
