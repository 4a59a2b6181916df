/*
 * Records one past job for a user: employer, role, industry and specialization codes, salary,
 * dates and reason for leaving.
 */
using System;

namespace AppLib.model
{
    public class ObjJob
    {
        public int Auto_no { get; set; }
        public string BriefJobFunction { get; set; }
        public string CompanyName { get; set; }
        public int Industry { get; set; }
        public bool isDelete { get; set; }
        /// <summary>
        /// JoinedDate and LeaveDate are not nullable, so an unset date reads DateTime.MinValue;
        /// MonthlySalary is decimal.
        /// </summary>
        public DateTime JoinedDate { get; set; }
        public DateTime LeaveDate { get; set; }
        public decimal MonthlySalary { get; set; }
        public string PositionLevel { get; set; }
        public string ReasonLeaving { get; set; }
        public string Role { get; set; }
        public int Specialization { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
    }
}
