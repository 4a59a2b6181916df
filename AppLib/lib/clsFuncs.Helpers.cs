using System;
using System.Diagnostics;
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
    }
}
