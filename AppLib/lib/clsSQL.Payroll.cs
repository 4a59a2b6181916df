namespace AppLib.lib
{
    public static partial class clsSQL
    {
        // The payroll exports of Australia: their templates are export templates of type 4
        // (MYOB) and 3 (Unipay), as the template screen creates them; the settings of each
        // export (dates and employees) are kept under one code, read and written alike.

        public const string MYOB_GetTemplate_Check = "4";
        public const string UNIPAY_GetTemplate_Check = "3";
        public const string MYOB_Settings_Check = "MYOB_Settings";
        public const string MYOB_Settings_CheckExisted = MYOB_Settings_Check;
        public const string UNIPAY_Settings_Check = "UNIPAY_Settings";
        public const string UNIPAY_Settings_CheckExisted = UNIPAY_Settings_Check;
    }
}
