/*
 * Keeps the company table's column names as constants, so code that reads a company row asks for
 * TableCompanySetup.fCompanyTel and gets the column "Phone".
 */
namespace Ingress
{
    /// <summary>The columns of the company's details (table companyinfo) the setup wizard reads.</summary>
    internal static class clsDatabase
    {
        /// <summary>
        /// Each value must match a column name in the table; the dealer fields point at the D_
        /// columns, e.g. fDealerAdd is "D_add".
        /// </summary>
        internal static class TableCompanySetup
        {
            public const string fCompanyName = "Company";
            public const string fCompanyEmail = "Email";
            public const string fCompanyTel = "Phone";
            public const string fCompanyFax = "Fax";
            public const string fCompanyAdd1 = "Add1";
            public const string fCompanyAdd2 = "Add2";
            public const string fCompanyCity = "City";
            public const string fCompanyZipCode = "Zip";
            public const string fCompanyState = "State";
            public const string fCompanyContact = "Contact";
            public const string fCompanyCountry = "Country";
            public const string fCompanyTimezone = "TimeZone";
            public const string fDealerName = "D_name";
            public const string fDealerAdd = "D_add";
            public const string fDealerCity = "D_city";
            public const string fDealerState = "D_state";
        }
    }
}
