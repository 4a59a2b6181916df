// The captions, column names and fixed values of the right-to-left user roster (a constants class of 004
// that exists nowhere); a value the callers do not show is its own name; the pay class combo reads PayClass_Get's PayClassID and Name.
namespace Ingress.Attendance
{
    public static class clsConstants
    {
        public const string DatabaseValue_sUserID = "sUserID";
        public const string Errorlog_PopulateXML_Translation = "Errorlog_PopulateXML_Translation";
        public const string Errorlog_ShowPanel = "Errorlog_ShowPanel";
        public const string Field_CodeText = "Field_CodeText";
        public const string Field_User_CName = "Field_User_CName";
        public const string Field_User_UserName = "Field_User_UserName";
        public const string Field_cName = "Name";
        public const string Field_psPayClass_ID = "PayClassID";
        public const string Field_sCode = "Field_sCode";
        public const string GlobalValue_Blank = "";
        public const string GlobalValue_DotSpace = ". ";
        public const string GlobalValue_SpaceDash = " - ";
        public const string GlobalValue_True = "1";
        public const string GlobalValue_iSchedule = "iSchedule";
        public const string GlobalValue_sSchedule = "sSchedule";
        public const string GlobalValue_sUserName = "sUserName";
        public const string Header_Roster_Code = "Header_Roster_Code";
        public const string Header_Roster_Title = "Header_Roster_Title";
        public const string Language_PersonNameRTL = "Language_PersonNameRTL";
        public const string Language_UserID = "Language_UserID";
        public const string Number_1 = "1";
        public const string Number_2 = "2";
        public const string Number_3 = "3";
        public const string Roster_1 = "Roster_1";
        public const string Roster_2 = "Roster_2";
    }
}
