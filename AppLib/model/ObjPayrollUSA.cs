/*
 * Holds one payroll export template as string settings plus an id and a name, and a static table
 * that maps each setting's property name to the name it is stored under. The keys match the
 * property names exactly, so a key finds its property and the value gives the stored spelling.
 * StoredNames is built once, when the type is first used, and is shared by every instance. Its
 * reference is readonly, but its entries can still be changed.
 */
namespace AppLib.model
{
    /// <summary>
    /// StoredNames uses the default case-sensitive comparer: StoredNames["wd_diffot"] gives
    /// "WD_DiffOT", but "WD_DIFFOT" has no entry and the indexer throws KeyNotFoundException. Most
    /// values are the key in another case, but salary_column maps to Salary_AddAmountColumn and
    /// salary_code to Salary_PayrollCode. A duplicate key in the initializer throws while the type
    /// initializes and makes the whole class unusable, so each new setting needs a unique key.
    /// </summary>
    public class ObjPayrollUSA
    {
        /// <summary>The name each setting (an ObjPayrollUSA property) is stored under, as winPayrollUS reads it.</summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> StoredNames = new System.Collections.Generic.Dictionary<string, string>
        {
            { "export_type", "ExportType" }, { "sort_order", "SortOrder" }, { "pay_period", "PayPeriod" },
            { "separate_file", "SeparateFile" }, { "warn_miss_punch", "Warn_MissPunch" },
            { "warn_data_download", "Warn_DataDownload" }, { "include_no_hours", "IncludeNoHours" }, { "wd_work", "WD_Work" },
            { "wd_ot", "WD_OT" }, { "wd_diffot", "WD_DiffOT" }, { "hd_work", "HD_Work" }, { "hd_ot", "HD_OT" },
            { "hd_diffot", "HD_DiffOT" }, { "rd_work", "RD_Work" }, { "rd_ot", "RD_OT" }, { "rd_diffot", "RD_DiffOT" },
            { "od_work", "OD_Work" }, { "od_ot", "OD_OT" }, { "od_diffot", "OD_DiffOT" }, { "export_empty", "ExportEmpty" },
            { "add_amount", "AddAmount" }, { "absent", "Absent" }, { "leave_1", "Leave_1" }, { "leave_2", "Leave_2" },
            { "leave_3", "Leave_3" }, { "leave_4", "Leave_4" }, { "leave_5", "Leave_5" }, { "leave_6", "Leave_6" },
            { "leave_7", "Leave_7" }, { "leave_8", "Leave_8" }, { "leave_9", "Leave_9" }, { "leave_10", "Leave_10" },
            { "leave_11", "Leave_11" }, { "leave_12", "Leave_12" }, { "leave_13", "Leave_13" }, { "leave_14", "Leave_14" },
            { "leave_15", "Leave_15" }, { "leave_16", "Leave_16" }, { "leave_17", "Leave_17" }, { "leave_18", "Leave_18" },
            { "leave_19", "Leave_19" }, { "leave_20", "Leave_20" }, { "leave_21", "Leave_21" }, { "leave_22", "Leave_22" },
            { "leave_23", "Leave_23" }, { "leave_24", "Leave_24" }, { "leave_25", "Leave_25" }, { "leave_26", "Leave_26" },
            { "leave_27", "Leave_27" }, { "leave_28", "Leave_28" }, { "leave_29", "Leave_29" }, { "leave_30", "Leave_30" },
            { "salary_include", "Salary_Include" }, { "salary_column", "Salary_AddAmountColumn" },
            { "salary_code", "Salary_PayrollCode" }, { "holiday_pay_non", "HolidayPayNon" }, { "holiday_hours", "HolidayHours" },
            { "holiday_code", "Holiday_PayrollCode" }, { "export_department", "Export_Department" },
            { "export_detail", "Export_Detail" }
        };

        /// <summary>
        /// Every setting here is a string, and this class does no parsing of them into numbers or
        /// flags.
        /// </summary>
        public string absent { get; set; }
        public string add_amount { get; set; }
        public string export_department { get; set; }
        public string export_detail { get; set; }
        public string export_empty { get; set; }
        public string export_type { get; set; }
        public string hd_diffot { get; set; }
        public string hd_ot { get; set; }
        public string hd_work { get; set; }
        public string holiday_code { get; set; }
        public string holiday_hours { get; set; }
        public string holiday_pay_non { get; set; }
        public string include_no_hours { get; set; }
        /// <summary>
        /// leave_1 to leave_30 are listed in text order, so leave_10 follows leave_1; each still
        /// maps to the Leave_n name with the same number.
        /// </summary>
        public string leave_1 { get; set; }
        public string leave_10 { get; set; }
        public string leave_11 { get; set; }
        public string leave_12 { get; set; }
        public string leave_13 { get; set; }
        public string leave_14 { get; set; }
        public string leave_15 { get; set; }
        public string leave_16 { get; set; }
        public string leave_17 { get; set; }
        public string leave_18 { get; set; }
        public string leave_19 { get; set; }
        public string leave_2 { get; set; }
        public string leave_20 { get; set; }
        public string leave_21 { get; set; }
        public string leave_22 { get; set; }
        public string leave_23 { get; set; }
        public string leave_24 { get; set; }
        public string leave_25 { get; set; }
        public string leave_26 { get; set; }
        public string leave_27 { get; set; }
        public string leave_28 { get; set; }
        public string leave_29 { get; set; }
        public string leave_3 { get; set; }
        public string leave_30 { get; set; }
        public string leave_4 { get; set; }
        public string leave_5 { get; set; }
        public string leave_6 { get; set; }
        public string leave_7 { get; set; }
        public string leave_8 { get; set; }
        public string leave_9 { get; set; }
        public string od_diffot { get; set; }
        public string od_ot { get; set; }
        public string od_work { get; set; }
        /// <summary>
        /// path, template_id and template_name have no StoredNames entry, so a lookup by those
        /// names fails.
        /// </summary>
        public string path { get; set; }
        public string pay_period { get; set; }
        public string rd_diffot { get; set; }
        public string rd_ot { get; set; }
        public string rd_work { get; set; }
        public string salary_code { get; set; }
        public string salary_column { get; set; }
        public string salary_include { get; set; }
        public string separate_file { get; set; }
        public string sort_order { get; set; }
        /// <summary>
        /// template_id is the only int among these properties.
        /// </summary>
        public int template_id { get; set; }
        public string template_name { get; set; }
        public string warn_data_download { get; set; }
        public string warn_miss_punch { get; set; }
        public string wd_diffot { get; set; }
        public string wd_ot { get; set; }
        public string wd_work { get; set; }
    }
}
