namespace Ingress.systemsetting
{
    /// <summary>The tabs of pnlSettingsVer2 by position (tabUC.SelectedIndex), which choose what StoreSettingInfo saves.</summary>
    public static class SettingTabIndex
    {
        public const int TAB_SETTING = 0;
        public const int TAB_ATTENDANCE = 1;
        public const int TAB_DEVICE = 2;
        public const int TAB_REPORT = 3;
        public const int TAB_VMS = 4;
        public const int TAB_USER = 5;
        public const int TAB_SERVER = 6;
    }
}
