using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>The VIP payroll export: template, users, period, file, ID type, company code and which day kinds it counts.</summary>
    public class ObjExportVIPPayroll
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
        public string CompanyCode { get; set; }
        public bool AllowOvertime { get; set; }
        public bool AllowRestday { get; set; }
        public bool AllowOffday { get; set; }
        public bool AllowHoliday { get; set; }
    }
}
