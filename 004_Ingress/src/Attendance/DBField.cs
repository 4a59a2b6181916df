namespace Ingress.Attendance
{
    /// <summary>The device table's columns that the download window reads.</summary>
    public static class DBField
    {
        public static class TB_DEVICE
        {
            public const string SN = "SerialNo";
            public const string ACTIVATION_KEY = "ActivationKey";
            public const string DEVICE_TYPE_ID = "DEVICE_TYPE_ID";
            public const string STORAGE_NAME = "STORAGE_NAME";
        }
    }
}
