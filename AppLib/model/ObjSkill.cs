/*
 * Records a skill for a user, with proficiency and years of experience as ints, plus Auto_no and
 * delete flags.
 */
namespace AppLib.model
{
    public class ObjSkill
    {
        public int Auto_no { get; set; }
        public bool isDelete { get; set; }
        public int Proficiency { get; set; }
        public string Skill { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
        public int YearsofExperience { get; set; }
    }
}
