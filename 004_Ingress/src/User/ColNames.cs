namespace Ingress.User
{
    /// <summary>
    /// Names of the fingerprint template tables and of their columns, which winOFIS uses for its
    /// pending-template table and for the rows it stores.
    /// </summary>
    public static class ColNames
    {
        public const string Table_HR_Employee_FingerPrint = "HR_Employee_FingerPrint";
        public const string Table_HR_Employee_FingerPrint_fp10 = "HR_Employee_FingerPrint_fp10";
        public const string code = "code";
        public const string template = "template";
        public const string nFPSize = "nFPSize";
        public const string nFingerNo = "nFingerNo";
        public const string nDeviceID = "nDeviceID";
        public const string fpVersion = "fpVersion";
        public const string sTmp1 = "sTmp1";
        public const string sTmp2 = "sTmp2";
        public const string sTmpValue = "sTmpValue";
        public const string nFP_No = "nFP_No";
        public const string nFPSourceType = "nFPSourceType";
        public const string nFinger1Fid = "nFinger1Fid";
        public const string nFinger1Template = "nFinger1Template";
        public const string nFinger2Fid = "nFinger2Fid";
        public const string nFinger2Template = "nFinger2Template";
    }
}
