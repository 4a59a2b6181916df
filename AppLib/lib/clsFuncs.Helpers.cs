using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Stands in for a hidden-string lookup by number: the placeholder is the number as text
        /// (no text is recovered).
        /// </summary>
        public static string MIL(int iKey)
        {
            return iKey.ToString();
        }

        /// <summary>The name of the running module (SystemSettings.ModuleName).</summary>
        public static string ModuleName()
        {
            return SystemSettings.ModuleName;
        }

        /// <summary>The name of the method that calls this one.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod()
        {
            return new StackFrame(1).GetMethod()?.Name ?? string.Empty;
        }

        /// <summary>The module name with the error code of the place an error was caught, for the error log.</summary>
        public static string ReturnErrorCode(string sErrorCode)
        {
            return SystemSettings.ModuleName + " [" + sErrorCode + "]";
        }

        /// <summary>The caption of the key in the chosen language, followed by a colon.</summary>
        public static string GetCaptionColon(string sKey)
        {
            return PopulateMultilangual(sKey) + ":";
        }

        /// <summary>The number of characters of a password, as asterisks, so the log never holds the password itself.</summary>
        public static string ReturnPasswordLength(string sPassword)
        {
            return new string('*', (sPassword ?? string.Empty).Length);
        }

        /// <summary>The program's name and version with the exception, for the error log.</summary>
        public static string ExceptionProductInfoShow(Exception ex)
        {
            return SystemSettings.SoftwareName + " " + SystemSettings.AppVersion + Environment.NewLine + Convert.ToString(ex);
        }

        /// <summary>The text key of a step or failure of a device transfer (its name).</summary>
        public static string getErrMsg(ErrFlag flag)
        {
            return flag.ToString();
        }

        /// <summary>A grid column header that shows the text.</summary>
        public static DataTemplate PopulateHeaderText(string sText)
        {
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetValue(TextBlock.TextProperty, sText);
            DataTemplate template = new DataTemplate { VisualTree = factory };
            template.Seal();
            return template;
        }

        /// <summary>How a device is shown: its IP address, else its serial (COM) port.</summary>
        public static string GetIPAddressDisplay(string sIPAddress, string sComPort)
        {
            return string.IsNullOrWhiteSpace(sIPAddress) ? (sComPort ?? string.Empty).Trim() : sIPAddress.Trim();
        }

        /// <summary>The IP address of an address that may be a host name or URL; the text itself when it can't be resolved.</summary>
        public static string GetIPAddressByIPAddressURL(string sAddress)
        {
            string sText = (sAddress ?? string.Empty).Trim();
            if (sText == string.Empty || clsCommon.IsIP(sText))
                return sText;
            string sIP = clsCommon.GetIpAddressByURL(sText);
            return sIP != string.Empty ? sIP : sText;
        }
        /// <summary>A column name quoted for the database in use: `name` for MySQL, [name] for the others.</summary>
        public static string SQLEscape(string sColumnName)
        {
            string sName = sColumnName ?? string.Empty;
            if (SystemSettings.Database == DatabaseType.MySQL)
                return "`" + sName.Replace("`", "``") + "`";
            return "[" + sName.Replace("]", "]]") + "]";
        }
        /// <summary>A user ID as read from a file or device, cleaned: the NUL padding and all white space removed.</summary>
        public static string UserID_AutoCorrection(string sUserID)
        {
            return RemoveChars(sUserID, c => c == '\0' || char.IsWhiteSpace(c));
        }

        /// <summary>A name or number as read from a file or device, cleaned: the NUL padding and control characters removed, then trimmed.</summary>
        public static string Username_AutoCorrection(string sUsername)
        {
            return RemoveChars(sUsername, char.IsControl).Trim();
        }

        private static string RemoveChars(string sText, Func<char, bool> isRemoved)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in sText ?? string.Empty)
            {
                if (!isRemoved(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Whether the address answers a ping (as IsDeviceConnected_ping).</summary>
        public static bool IsPingeable(string sIPAddress)
        {
            return IsDeviceConnected_ping(sIPAddress);
        }

        /// <summary>The number rounded to the given decimal places, as text with exactly that many.</summary>
        public static string Convert_DBLToTwoDP(double dValue, int iDecimals)
        {
            return Math.Round(dValue, iDecimals, MidpointRounding.AwayFromZero).ToString("F" + iDecimals);
        }

        /// <summary>The text cut to at most the given number of characters.</summary>
        public static string cutString(string sText, int iLength)
        {
            sText = sText ?? string.Empty;
            return iLength >= 0 && sText.Length > iLength ? sText.Substring(0, iLength) : sText;
        }

        /// <summary>The two texts on two lines.</summary>
        public static string CombineString(string sFirst, string sSecond)
        {
            return sFirst + Environment.NewLine + sSecond;
        }

        /// <summary>Records an error in the error log (as WriteErrorLog).</summary>
        public static void InsertErrorLog(string sModule, string sMethod, string sType, string sMessage)
        {
            WriteErrorLog(sModule, sMethod, sType, sMessage);
        }

        /// <summary>The copyright line of the program (its assembly's copyright).</summary>
        public static string GetCopyright()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
            object[] arrAttributes = asm.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
            return arrAttributes.Length > 0 ? ((System.Reflection.AssemblyCopyrightAttribute)arrAttributes[0]).Copyright : string.Empty;
        }

        /// <summary>A setting of the program's configuration file (appSettings); empty when it is not there.</summary>
        public static string GetConfigValue(string sKey)
        {
            return System.Configuration.ConfigurationManager.AppSettings[sKey] ?? string.Empty;
        }

        /// <summary>A setting of the program's configuration file (appSettings); empty when it is not there.</summary>
        public static string GetValueCONFIGs(string sKey)
        {
            return GetConfigValue(sKey);
        }

        private static string GetConnectionPart(params string[] arrKeys)
        {
            try
            {
                System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = SystemSettings.ConnectionString };
                foreach (string sKey in arrKeys)
                {
                    if (builder.TryGetValue(sKey, out object objValue))
                        return Convert.ToString(objValue);
                }
            }
            catch (ArgumentException) { /*Not a connection string*/ }
            return string.Empty;
        }

        /// <summary>The database server that the connection names.</summary>
        public static string GetDatabaseServerName()
        {
            return GetConnectionPart("Server", "Data Source", "Host");
        }

        /// <summary>The server the program works with (the database server that the connection names).</summary>
        public static string GetServerName()
        {
            return GetDatabaseServerName();
        }

        /// <summary>The database that the connection names.</summary>
        public static string GetDatabaseName()
        {
            return GetConnectionPart("Database", "Initial Catalog");
        }
        /// <summary>The database value as T; T's default for DBNull, null or a value that does not convert.</summary>
        public static T GetValue<T>(object objValue)
        {
            if (objValue == null || objValue == DBNull.Value)
                return default(T);
            try
            {
                return (T)Convert.ChangeType(objValue, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return default(T);
            }
        }

        /// <summary>Compares two numbers written in Western or Arabic-Indic digits by their value (text compares when either is not a number).</summary>
        public static int CompareArabicNumbers(string sFirst, string sSecond)
        {
            decimal? dFirst = ReadAnyDigits(sFirst), dSecond = ReadAnyDigits(sSecond);
            if (dFirst.HasValue && dSecond.HasValue)
                return dFirst.Value.CompareTo(dSecond.Value);
            return string.Compare(sFirst, sSecond, StringComparison.CurrentCulture);
        }

        private static decimal? ReadAnyDigits(string sText)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in (sText ?? string.Empty).Trim())
            {
                if (char.IsDigit(c))
                    sb.Append((int)char.GetNumericValue(c));
                else if (c == '.' || c == '\u066B' || c == '-')
                    sb.Append(c == '\u066B' ? '.' : c);
                else
                    return null;
            }
            return decimal.TryParse(sb.ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal dValue) ? dValue : (decimal?)null;
        }

        /// <summary>Shows a message box with the text, caption, buttons and icon, and gives the button pressed.</summary>
        public static MessageBoxResult ShowMessageBox(string sText, string sCaption, MessageBoxButton buttons, MessageBoxImage image)
        {
            return MessageBox.Show(sText, sCaption, buttons, image);
        }
    }
}
