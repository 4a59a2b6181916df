namespace Ingress
{
    /// <summary>The columns of the sms table that the terminal message upload reads.</summary>
    public static class clsSMSSchedule
    {
        public const string Field_Id = "nSMSID";
        public const string Field_Name = "sSMS";
        public const string Field_FromDate = "sStartDate";
        public const string Field_EndDate = "sEndDate";
    }
}
