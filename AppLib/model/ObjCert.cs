/*
 * Records a certification and year for a user, with Auto_no and two bool flags, isDelete and
 * visibleDelete.
 */
namespace AppLib.model
{
    public class ObjCert
    {
        public int Auto_no { get; set; }
        public string Certifications { get; set; }
        public bool isDelete { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
        public int Year { get; set; }
    }
}
