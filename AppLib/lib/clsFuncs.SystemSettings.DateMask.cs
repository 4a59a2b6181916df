using System.Text;
using System.Text.RegularExpressions;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The mask of the date editors (objMainWindow.SystemDateFormat): the system date format for
        /// the Gregorian calendar (a date mask), else a regular expression of it (a RegEx mask), each
        /// run of d, M or y becoming that many digits ("dd/MM/yyyy" gives \d{2}/\d{2}/\d{4}; a single
        /// letter one or two digits).
        /// </summary>
        public static string GetSystemDateFormat_Regex()
        {
            string sFormat = GetToStringDateFormat();
            if (SystemSettings.Calendar == CalendarType.Gregorian)
                return sFormat;
            StringBuilder sb = new StringBuilder();
            foreach (Match m in Regex.Matches(sFormat, "d+|M+|y+|[^dMy]+"))
            {
                char c = m.Value[0];
                if (c == 'd' || c == 'M' || c == 'y')
                    sb.Append(m.Length == 1 ? @"\d{1,2}" : @"\d{" + m.Length + "}");
                else
                    sb.Append(Regex.Escape(m.Value));
            }
            return sb.ToString();
        }
    }
}
