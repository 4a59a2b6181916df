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
        /// <summary>The class and method that call this one ("Class.Method"), for the error log.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ErrorLocation()
        {
            System.Reflection.MethodBase method = new StackFrame(1).GetMethod();
            return method == null ? string.Empty : (method.DeclaringType != null ? method.DeclaringType.Name + "." : string.Empty) + method.Name;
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
    }
}
