/*
 * Holds a schedule's break, overtime and work-time options as a mix of bools, ints and strings.
 */
namespace AppLib.model
{
    public partial class ObjScheSettings
    {
        /// <summary>
        /// auto_add_break, include_break and double_time are strings, while their neighbours are
        /// bools or ints.
        /// </summary>
        public string auto_add_break { get; set; }
        public int auto_add_time { get; set; }
        public bool auto_addition { get; set; }
        public bool auto_deduction { get; set; }
        public bool break_paid { get; set; }
        public int deduct_break { get; set; }
        public int deduct_break_from_ot { get; set; }
        public int deduct_break_from_work { get; set; }
        public int diff_ot { get; set; }
        public string double_time { get; set; }
        public bool exclude_break { get; set; }
        public bool ignore_break { get; set; }
        public string include_break { get; set; }
        /// <summary>
        /// min_ot and max_ot are separate ints; nothing checks that min_ot does not exceed max_ot.
        /// </summary>
        public int max_ot { get; set; }
        public int min_ot { get; set; }
        public int ot_exceeded { get; set; }
        public int ot_start { get; set; }
        /// <summary>
        /// Each round_ int pairs with a round_..._min string, so these rounding minutes are text,
        /// unlike ObjSche's int minutes.
        /// </summary>
        public int round_overtime { get; set; }
        public string round_overtime_min { get; set; }
        public int round_short { get; set; }
        public string round_short_min { get; set; }
        public int round_work { get; set; }
        public string round_work_min { get; set; }
        public int work_exceeded { get; set; }
        public int work_surpassed { get; set; }
    }
}
