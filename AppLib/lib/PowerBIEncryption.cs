using System;
using System.Text;

namespace AppLib.lib
{
    /// <summary>
    /// The encoding that stored connection passwords are kept in (the ODBC export's), so that
    /// they are not stored as typed: Base64 of their UTF-8 text.
    /// </summary>
    public static class PowerBIEncryption
    {
        public static string Encode(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>The text back; a value that is no such encoding is given back as it is.</summary>
        public static string Decode(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(value ?? string.Empty));
            }
            catch (FormatException)
            {
                return value;
            }
        }
    }
}
