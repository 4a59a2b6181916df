/*
 * The list item of GetAllAccLevel, carrying both an id and a separate level_id.
 */
namespace AppLib.Data.api
{
    public class AdmsAccLevel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string level_id { get; set; }
    }
}
