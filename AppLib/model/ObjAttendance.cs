/*
 * Holds one user's attendance for a date: six punch times as strings, each with matching _x and
 * total_ ints, plus schedule, shift and leave values.
 */
using System;

namespace AppLib.model
{
    public class ObjAttendance
    {
        public string att_break { get; set; }
        public string att_done { get; set; }
        public string att_in { get; set; }
        public string att_ot { get; set; }
        public string att_out { get; set; }
        public string att_resume { get; set; }
        /// <summary>
        /// The _x and total_ ints follow the same six stages as the att_ strings: in, break,
        /// resume, out, ot and done.
        /// </summary>
        public int break_x { get; set; }
        /// <summary>
        /// cDate is the only DateTime here and reads DateTime.MinValue until set.
        /// </summary>
        public DateTime cDate { get; set; }
        public int done_x { get; set; }
        public int in_x { get; set; }
        public int iSche { get; set; }
        public int leavehour { get; set; }
        public int ot_x { get; set; }
        public int out_x { get; set; }
        public int resume_x { get; set; }
        public string shiftNo { get; set; }
        public int total_break { get; set; }
        public int total_done { get; set; }
        public int total_in { get; set; }
        public int total_ot { get; set; }
        public int total_out { get; set; }
        public int total_resume { get; set; }
        public string userid { get; set; }
    }
}
