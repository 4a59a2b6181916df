namespace Ingress.User
{
    /// <summary>
    /// Names shared by the screens that read a terminal's USB files: the columns of the tables
    /// they build, the members the department list shows, and the error-log mode.
    /// </summary>
    public static partial class clsGeneral
    {
        public const string WRT_ERR_MODE = "WRT_ERR_MODE";

        public static class Def
        {
            /// <summary>The grid's check column (ReadFromUSB's, which GetSelectedRowInTableView reads as "Select").</summary>
            public const string cSELECTED = "Select";

            // Users read from the USB files.
            public const string cUSERINFO_col_UserID = "UserID";
            public const string cUSERINFO_col_Name = "Name";
            public const string cUSERINFO_col_privilege = "Privilege";

            // Templates read from the USB files.
            public const string cTEMPLATES_col_UserID = "UserID";
            public const string cTEMPLATES_col_Fingerid = "FingerID";
            public const string cTEMPLATES_col_template = "Template";
            public const string cTEMPLATES_col_Template = "Template";
            public const string cTEMPLATES_col_Valid = "Valid";
            public const string cTEMPLATES_col_TemplateType = "TemplateType";

            // Members of AppLib.model.Department that the department list shows.
            public const string cDEPARTMENT_col_dept_no = "DEPT_NO";
            public const string cDEPARTMENT_col_dept_name = "DEPT_Name";
        }
    }
}
