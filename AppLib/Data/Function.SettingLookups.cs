using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Whether the user-defined field of the number is of the colour type.</summary>
        public static bool GetIsValidColorTypeFromUserDefined(int xTypeNo)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM userdefinedfield WHERE XTypeNo = @no AND XType = 'Color'", P("@no", xTypeNo))) > 0;
        }

        /// <summary>The country's name as the ADMS server knows it (the name itself when none is stored).</summary>
        public static string ADMS_CountryName(string countryName)
        {
            string name = clsCommon.SQLGetSingleRecord("SELECT AdmsName FROM country WHERE CountryName = @name", P("@name", countryName));
            return string.IsNullOrEmpty(name) ? countryName : name;
        }

        /// <summary>The continent of the country; empty when the country is not known.</summary>
        public static string Return_Continents(string countryName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT Continent FROM country WHERE CountryName = @name", P("@name", countryName)) ?? string.Empty;
        }
    }
}
