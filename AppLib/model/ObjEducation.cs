/*
 * Records one education entry for a user, with study field and qualification as int codes.
 */
using System;

namespace AppLib.model
{
    public class ObjEducation
    {
        public int Auto_no { get; set; }
        /// <summary>
        /// DurationStart and DurationEnd read DateTime.MinValue until set, and nothing checks their
        /// order; Grade is decimal.
        /// </summary>
        public DateTime DurationEnd { get; set; }
        public DateTime DurationStart { get; set; }
        public int FieldofStudy { get; set; }
        public decimal Grade { get; set; }
        public string Institution { get; set; }
        public bool isDelete { get; set; }
        public string Location { get; set; }
        public int Qualification { get; set; }
        public string UserId { get; set; }
        public bool visibleDelete { get; set; }
    }
}
