/*
 * The body of AttAreaPersonCreate, which answers only with success or failure.
 */
namespace AppLib.Data.api
{
    public class AdmsAreaPersonCreate
    {
        public string code { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string parentId { get; set; }
    }
}
