/*
 * Pairs a verify type id with its display name.
 */
namespace AppLib.model
{
    public class PerDayVerType
    {
        public int VerifyID { get; set; }
        public string VerTypeName { get; set; }
    }
}
