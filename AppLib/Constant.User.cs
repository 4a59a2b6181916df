namespace AppLib
{
    /// <summary>
    /// Columns of the table of users read back from a terminal before an upload, the cloud
    /// server's name of a fingerprint template, and the columns of the temporary personnel rows.
    /// </summary>
    public static partial class Constant
    {
        public const string COL_USERNAME = "Name";
        public const string COL_PASSWORD = "Password";
        public const string COL_PRIVILEGE = "Privilege";
        public const string COL_ENABLE = "Enabled";
        public const string COL_CARDNO = "CardNo";

        /// <summary>Kinds of biometric template as the cloud server names them.</summary>
        public static class BiometricType
        {
            public const string Fingerprint = "FINGERPRINT";
        }

        /// <summary>The temporary personnel rows that the cloud upload sends.</summary>
        public static class TempPersonnel
        {
            public static class Column
            {
                public const string FilePath = "FilePath";
                public const string IsFinger = "IsFinger";
                public const string IsSupervisor = "IsSupervisor";
                public const string Finger = "Finger";
                public const string Finger_Custom = "Finger_Custom";
                public const string FingerTemplate = "FingerTemplate";
                public const string AlgVer = "AlgVer";
                public const string MajorVer = "MajorVer";
                public const string MinorVer = "MinorVer";
                public const string PackageFlag = "PackageFlag";
            }
        }
    }
}
