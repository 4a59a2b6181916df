using System.Collections;
using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The period a roster's "overtime only after" threshold counts over: 1 a week, else a month.</summary>
        public static PaymentFrequency ReturnCurrentSelectionDate(int iOTOnlyAfterIf)
        {
            return iOTOnlyAfterIf == 1 ? PaymentFrequency.Weekly : PaymentFrequency.Monthly;
        }

        /// <summary>The row cap of a long list, as the text that the list reads ("LIMIT n").</summary>
        public static string SQLGetRow(int iRows)
        {
            return "LIMIT " + iRows;
        }

        /// <summary>An amount of hours in the configured hour format: "HH:mm", or hours with decimals.</summary>
        public static string Hour_Format(string sHours)
        {
            return SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute ? ConvertHHTOHM(sHours) : ConvertHMToHH(sHours);
        }

        /// <summary>The caption of a work schedule type (0 fixed, 1 flexible, 2 open).</summary>
        public static string ReturnStringWorkSchedule(int iType)
        {
            return PopulateMultilangual("WorkSchedule" + iType);
        }

        /// <summary>The rounding methods a pay class offers, each with its caption (Name) and stored value (Code).</summary>
        public static IEnumerable List_GetRounding()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Code");
            string[] names = { "Rounding_None", "Rounding_Up", "Rounding_Down", "Rounding_Nearest" };
            for (int i = 0; i < names.Length; i++) dt.Rows.Add(PopulateMultilangual(names[i]), i.ToString());
            return dt.DefaultView;
        }
    }
}
