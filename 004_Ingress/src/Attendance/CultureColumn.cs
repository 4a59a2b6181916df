namespace Ingress.Attendance
{
    /// <summary>The date format of the dates the attendance log stores.</summary>
    public static class CultureColumn
    {
        public const string DateFormatDB = "yyyy-MM-dd";
    }
}
