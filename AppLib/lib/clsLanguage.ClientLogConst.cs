namespace AppLib.lib
{
    public static partial class clsLanguage
    {
        /// <summary>The actions and fields that the client log records for renamed items, each its own name.</summary>
        public static class ClientLogConst
        {
            public const string adid = "adid";
            public const string rd_Name = "rd_Name";
            public const string RenameAntipass = "RenameAntipass";
            public const string RenameDevice = "RenameDevice";
            public const string RenameFire = "RenameFire";
            public const string RenameFirstU = "RenameFirstU";
            public const string RenameInter = "RenameInter";
            public const string RenameMct = "RenameMct";
            public const string RenameMus = "RenameMus";
        }
    }
}
