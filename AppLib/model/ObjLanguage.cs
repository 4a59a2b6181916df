/*
 * Records a language for a user, with Language, Spoken and Written as int codes, plus Auto_no and
 * delete flags.
 */
namespace AppLib.model
{
    public class ObjLanguage
    {
        public int Auto_no { get; set; }
        public bool isDelete { get; set; }
        public int Language { get; set; }
        public int Spoken { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
        public int Written { get; set; }
    }
}
