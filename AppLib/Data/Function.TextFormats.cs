using System;
using System.Collections.Generic;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The company time zone as the ADMS server takes it: "GMT+08:00" (the form pnlCompany
        /// stores) becomes "+0800"; a blank setting takes this machine's offset.
        /// </summary>
        public static string FilterTimeZone(string companyTimeZone)
        {
            string zone = (companyTimeZone ?? string.Empty).Trim();
            if (zone.StartsWith("GMT", StringComparison.OrdinalIgnoreCase) || zone.StartsWith("UTC", StringComparison.OrdinalIgnoreCase))
                zone = zone.Substring(3).Trim();
            if (zone == string.Empty)
                zone = DateTime.Now.ToString("zzz");
            return zone.Replace(":", string.Empty);
        }

        /// <summary>
        /// The text of a user-picker box: the chosen users (enrolment numbers) one after another,
        /// "12, 15" (with a space after each comma) or "12,15".
        /// </summary>
        public static string GetSelectedUsersNameDisplay(List<string> users, bool withSpace)
        {
            return users == null ? string.Empty : string.Join(withSpace ? ", " : ",", users);
        }
    }
}
