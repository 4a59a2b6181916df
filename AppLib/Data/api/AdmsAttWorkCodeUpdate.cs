/*
 * The body of AddWorkCode; its field names differ from the read type's code and name.
 */
namespace AppLib.Data.api
{
    public class AdmsAttWorkCodeUpdate
    {
        public string id { get; set; }
        public string workCode { get; set; }
        public string workCodeName { get; set; }
    }
}
