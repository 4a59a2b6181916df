/*
 * A work code read as a list by GetAttWorkCode, or singly by GetAttWorkCodeByCode.
 */
namespace AppLib.Data.api
{
    public class AdmsAttWorkCode
    {
        public string code { get; set; }
        public string id { get; set; }
        public string name { get; set; }
    }
}
