namespace Ingress.Access
{
    /// <summary>The language keys (and the log target) of the transfer to the ADMS server.</summary>
    public static class label
    {
        public const string Documents = "Documents";
        public const string The_entire_process_has_been_Completed = "The_entire_process_has_been_Completed";
        public const string Transfer_Access_Level_to_ADMS = "Transfer_Access_Level_to_ADMS";
        public const string Transfer_Access_Level_to_ADMS_Successfully = "Transfer_Access_Level_to_ADMS_Successfully";
        public const string Transfer_Holiday_to_ADMS = "Transfer_Holiday_to_ADMS";
        public const string Transfer_Holiday_to_ADMS_Successfully = "Transfer_Holiday_to_ADMS_Successfully";
        public const string Transfer_Person_to_ADMS = "Transfer_Person_to_ADMS";
        public const string Transfer_Person_to_ADMS_Successfully = "Transfer_Person_to_ADMS_Successfully";
        public const string Transfer_Time_Segment_to_ADMS = "Transfer_Time_Segment_to_ADMS";
        public const string Transfer_Time_Segment_to_ADMS_Successfully = "Transfer_Time_Segment_to_ADMS_Successfully";
    }
}
