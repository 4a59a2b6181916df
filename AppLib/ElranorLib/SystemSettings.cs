namespace AppLib.ElranorLib
{
    /// <summary>
    /// The settings as the Elranor screens name them: the same state that the program sets at
    /// start in AppLib.IngressLib.SystemSettings.
    /// </summary>
    public static class SystemSettings
    {
        public static string SoftwareName
        {
            get { return IngressLib.SystemSettings.SoftwareName; }
            set { IngressLib.SystemSettings.SoftwareName = value; }
        }

        public static string ModuleName
        {
            get { return IngressLib.SystemSettings.ModuleName; }
            set { IngressLib.SystemSettings.ModuleName = value; }
        }

        public static int DefaultPayroll
        {
            get { return IngressLib.SystemSettings.DefaultPayroll; }
            set { IngressLib.SystemSettings.DefaultPayroll = value; }
        }

        public static string CountryName
        {
            get { return IngressLib.SystemSettings.CountryName; }
            set { IngressLib.SystemSettings.CountryName = value; }
        }

        public static DateTimeFormat_TimeFormat TimeFormat
        {
            get { return IngressLib.SystemSettings.TimeFormat; }
            set { IngressLib.SystemSettings.TimeFormat = value; }
        }

        public static DateTimeFormat_HourFormat HourFormat
        {
            get { return IngressLib.SystemSettings.HourFormat; }
            set { IngressLib.SystemSettings.HourFormat = value; }
        }

        public static string UserRoleDepartment
        {
            get { return IngressLib.SystemSettings.UserRoleDepartment; }
            set { IngressLib.SystemSettings.UserRoleDepartment = value; }
        }
    }
}
