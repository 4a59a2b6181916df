namespace Ingress.systemsetting
{
    /// <summary>The names of the system settings that the attendance tab stores, as the main window reads them back.</summary>
    public static class SystemSetting
    {
        public const string str_ContentAbsent = "ContentAbsent";
        public const string str_PayrollCycle = "PayrollCycle";
        public const string str_PayrollDate = "PayrollDate";
        public const string str_ShowPayClass = "ShowPayClass";
        public const string str_EditedData = "AcceptEditData";
        public const string str_DefaultPayroll = "DefaultPayroll";
    }
}
