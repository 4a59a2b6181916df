namespace Ingress.Attendance.Properties
{
    /// <summary>The column names (and header keys) of the template list's grid.</summary>
    public static class Resources
    {
        public const string LangNo = "No";
        public const string LangOrder = "Order";
        public const string LangID = "ID";
        public const string LangTemplateName = "TemplateName";
        public const string LangLastUpdate = "LastUpdate";
    }
}
