/*
 * The body of AddAccLevel, which returns the assigned ID; time_seg_id and timeSegId are separate
 * properties, and each is filled on its own.
 */
namespace AppLib.Data.api
{
    public class AdmsAccLevelCreate
    {
        public string companyId { get; set; }
        public string id { get; set; }
        public string level_id { get; set; }
        public string name { get; set; }
        public string time_seg_id { get; set; }
        public string timeSegId { get; set; }
        public string userids { get; set; }
    }
}
