using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The payroll systems an export can be made for in the company's country (those of no country are everywhere).</summary>
        public static DataTable GetAllExportPayrollType()
        {
            return clsCommon.SQLDataTable("SELECT PayrollID, PayrollName, CountryName FROM exportpayrolltype WHERE CountryName = '' OR CountryName = @country ORDER BY PayrollID",
                P("@country", SystemSettings.CountryName));
        }

        /// <summary>Whether the payroll system can be used in the company's country.</summary>
        public static bool IsCheckPayrollSystemCountryAvailability(string payrollID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM exportpayrolltype WHERE PayrollID = @id AND (CountryName = '' OR CountryName = @country)",
                P("@id", clsCommon.ToInt(payrollID), "@country", SystemSettings.CountryName))) > 0;
        }

        /// <summary>Whether any payroll system can be used in the company's country (the default payroll choice is shown then).</summary>
        public static bool GetPayrollIsVisible()
        {
            using (DataTable dt = GetAllExportPayrollType())
                return dt.Rows.Count > 0;
        }
    }
}
