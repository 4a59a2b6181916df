using System;
using System.Data;

namespace AppLib.Data
{
    /// <summary>
    /// What a payroll export is asked for: the template, the users (a table of the chosen users,
    /// or all of them), the period, and the template's settings in the order the export window
    /// reads them.
    /// </summary>
    public abstract class ObjExportPayroll
    {
        public int TemplateID { get; set; }
        /// <summary>The users as the window shows them (the text of its user box).</summary>
        public string EmployeeID { get; set; }
        public DataTable Users { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public bool AllUsers { get; set; }
        public string[] Settings { get; set; } = new string[0];

        protected ObjExportPayroll()
        {
        }

        protected ObjExportPayroll(int templateID, string employeeID, DataTable users, DateTime dateFrom, DateTime dateTo, bool allUsers, string[] settings)
        {
            TemplateID = templateID;
            EmployeeID = employeeID;
            Users = users;
            DateFrom = dateFrom;
            DateTo = dateTo;
            AllUsers = allUsers;
            Settings = settings ?? new string[0];
        }

        /// <summary>The setting at a place; empty when there is none.</summary>
        public string Setting(int index)
        {
            return index >= 0 && index < Settings.Length ? Settings[index] ?? string.Empty : string.Empty;
        }

        /// <summary>The file the export writes.</summary>
        public abstract string ExportPath { get; }
    }
}
