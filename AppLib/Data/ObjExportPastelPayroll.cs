using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The Pastel payroll export: template, users, period, file, ID type, hour format and the codes of each day kind.</summary>
    public class ObjExportPastelPayroll
    {
        public int TemplateId { get; set; }
        public bool IsAllUsersSelected { get; set; }
        /// <summary>The chosen users' IDs, comma-separated (all users when IsAllUsersSelected).</summary>
        public string UsersSelected { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Path { get; set; }
        /// <summary>1: users by user ID, else by employee ID.</summary>
        public int IdType { get; set; }
        public int HourFormat { get; set; }
        public string WDayWork { get; set; }
        public string WDayOvertime { get; set; }
        public string WDayDiffOT { get; set; }
        public string RDayWork { get; set; }
        public string RDayOvertime { get; set; }
        public string RDayDiffOT { get; set; }
        public string ODayWork { get; set; }
        public string ODayOvertime { get; set; }
        public string ODayDiffOT { get; set; }
        public string HDayWork { get; set; }
        public string HDayOvertime { get; set; }
        public string HDayDiffOT { get; set; }
    }
}
