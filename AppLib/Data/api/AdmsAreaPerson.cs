/*
 * The list item of GetAreaPerson: an area's id and name.
 */
namespace AppLib.Data.api
{
    public class AdmsAreaPerson
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
