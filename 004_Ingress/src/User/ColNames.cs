namespace Ingress.User
{
    /// <summary>
    /// Names of the fingerprint template table and of its columns, which winOFIS uses for its
    /// pending-template table and for the rows it stores: the users' templates (usertemplate),
    /// which the user screens show, count and upload.
    /// </summary>
    public static class ColNames
    {
        public const string Table_HR_Employee_FingerPrint = "usertemplate";
        public const string Table_HR_Employee_FingerPrint_fp10 = "usertemplate";
        public const string code = "UserID";
        public const string template = "template";
        public const string nFPSize = "nFPSize";
        public const string nFingerNo = "nFingerNo";
        public const string nDeviceID = "nDeviceID";
        public const string fpVersion = "fpVersion";
        public const string sTmp1 = "sTmp1";
        public const string sTmp2 = "sTmp2";
        public const string sTmpValue = "Template";
        public const string nFP_No = "FingerIndex";
        public const string nFPSourceType = "nFPSourceType";
        public const string nFinger1Fid = "nFinger1Fid";
        public const string nFinger1Template = "nFinger1Template";
        public const string nFinger2Fid = "nFinger2Fid";
        public const string nFinger2Template = "nFinger2Template";
    }
}
