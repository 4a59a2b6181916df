using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The names of the countries (first column, in English capitals, as the setup wizard selects and compares them: "MALAYSIA"; by name) that the company may be in.</summary>
        public static DataTable GetAllCounrtyName()
        {
            SortedSet<string> setNames = new SortedSet<string>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    setNames.Add(new RegionInfo(culture.Name).EnglishName.ToUpperInvariant());
                }
                catch (System.ArgumentException)
                {
                    // A culture with no region of its own names no country.
                }
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("country_name", typeof(string));
            foreach (string sName in setNames)
                dt.Rows.Add(sName);
            return dt;
        }
    }
}
