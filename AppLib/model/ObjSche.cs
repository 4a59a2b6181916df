/*
 * Holds one schedule's rules for six punch stages: in, break, resume, out, ot and done. Each stage
 * has a scheduled time, a grace value, a rounding flag with minutes, and a list of device ids.
 * Schedule-wide options cover first and last rounding windows, late-in and early-out leave, double
 * punch and day boundaries.
 */
using System.Collections.Generic;

namespace AppLib.model
{
    public partial class ObjSche
    {
        /// <summary>
        /// The device lists have no initializer and are null until assigned, so readers must check
        /// for null or set them first.
        /// </summary>
        public List<string> break_device { get; set; }
        public int break_grace { get; set; }
        public string define_in_out { get; set; }
        public List<string> done_device { get; set; }
        public int done_grace { get; set; }
        public int double_punch { get; set; }
        public int early_out_hour { get; set; }
        public int early_out_leave { get; set; }
        /// <summary>
        /// first_rounding and last_rounding each carry a from and a to bound; nothing here checks
        /// that from is at most to.
        /// </summary>
        public int first_rounding { get; set; }
        public int first_rounding_from { get; set; }
        public int first_rounding_to { get; set; }
        public List<string> in_device { get; set; }
        public int in_grace { get; set; }
        public string job_costing { get; set; }
        public int last_out { get; set; }
        public int last_rounding { get; set; }
        public int last_rounding_from { get; set; }
        public int last_rounding_to { get; set; }
        public int late_in_hour { get; set; }
        public int late_in_leave { get; set; }
        public int next_day { get; set; }
        public List<string> ot_device { get; set; }
        public int ot_grace { get; set; }
        public int otdonetowork { get; set; }
        public List<string> out_device { get; set; }
        public int out_grace { get; set; }
        public List<string> resume_device { get; set; }
        public int resume_grace { get; set; }
        /// <summary>
        /// Each stage pairs a round_ flag with a round_..._min int, for example round_in with
        /// round_in_min.
        /// </summary>
        public int round_break { get; set; }
        public int round_break_min { get; set; }
        public int round_done { get; set; }
        public int round_done_min { get; set; }
        public int round_in { get; set; }
        public int round_in_min { get; set; }
        public int round_ot { get; set; }
        public int round_ot_min { get; set; }
        public int round_out { get; set; }
        public int round_out_min { get; set; }
        public int round_resume { get; set; }
        public int round_resume_min { get; set; }
        /// <summary>
        /// rounding is a string, unlike the int round_ fields.
        /// </summary>
        public string rounding { get; set; }
        public int same_day { get; set; }
        public int sche_break { get; set; }
        public int sche_done { get; set; }
        public int sche_in { get; set; }
        public int sche_ot { get; set; }
        public int sche_out { get; set; }
        public int sche_resume { get; set; }
        /// <summary>
        /// ScheduleID is a string, while ScheType is an int.
        /// </summary>
        public string ScheduleID { get; set; }
        public int ScheType { get; set; }
    }
}
