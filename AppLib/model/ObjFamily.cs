/*
 * Records one family member of a user: name, relation, occupation and contact number, plus Auto_no
 * and the isDelete and visibleDelete flags.
 */
namespace AppLib.model
{
    public class ObjFamily
    {
        public int Auto_no { get; set; }
        public string ContactNo { get; set; }
        public bool isDelete { get; set; }
        public string Name { get; set; }
        public string Occupation { get; set; }
        public string Relation { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
    }
}
