namespace AppLib.model
{
    public class PerDayVerType
    {
        public string VerTypeName { get; set; }
    }
}
