using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The language whose file holds the texts when the chosen language has no text for a key.</summary>
        private const string DefaultLanguageCode = "en-US";

        private static readonly object objLanguageLock = new object();
        private static readonly Dictionary<string, Dictionary<string, string>> dictLanguageTexts = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The folder beside the program that holds one text file a language, named by its code
        /// (Language\en-US.txt). Each line is "key=text"; the key ends at the first '=', lines
        /// starting with '#' and lines without '=' are skipped, and "\n" in a text stands for a
        /// line break.
        /// </summary>
        private static string GetLanguageFolder()
        {
            string sStartupPath = string.IsNullOrEmpty(SystemSettings.StartupPath) ? AppDomain.CurrentDomain.BaseDirectory : SystemSettings.StartupPath;
            return Path.Combine(sStartupPath, "Language");
        }

        /// <summary>The texts of one language, read from its file once; a missing file gives no texts.</summary>
        private static Dictionary<string, string> GetLanguageTexts(string sLanguageCode)
        {
            sLanguageCode = sLanguageCode ?? string.Empty;
            lock (objLanguageLock)
            {
                Dictionary<string, string> dictTexts;
                if (dictLanguageTexts.TryGetValue(sLanguageCode, out dictTexts))
                    return dictTexts;

                dictTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    string sFile = Path.Combine(GetLanguageFolder(), sLanguageCode + ".txt");
                    if (sLanguageCode != string.Empty && sLanguageCode.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(sFile))
                    {
                        foreach (string sLine in File.ReadAllLines(sFile))
                        {
                            int iPos = sLine.IndexOf('=');
                            if (sLine.StartsWith("#") || iPos <= 0)
                                continue;
                            dictTexts[sLine.Substring(0, iPos).Trim()] = sLine.Substring(iPos + 1).Replace("\\n", Environment.NewLine);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteErrorDebugFile("Language file " + sLanguageCode + Environment.NewLine + ex.ToString());
                }
                dictLanguageTexts[sLanguageCode] = dictTexts;
                return dictTexts;
            }
        }

        /// <summary>The text of the key in the given language, else in the default language, else null.</summary>
        private static string FindMultilangual(string sKey, string sLanguageCode)
        {
            if (string.IsNullOrEmpty(sKey))
                return null;

            string sText;
            if (GetLanguageTexts(sLanguageCode).TryGetValue(sKey.Trim(), out sText))
                return sText;
            if (GetLanguageTexts(DefaultLanguageCode).TryGetValue(sKey.Trim(), out sText))
                return sText;
            return null;
        }

        /// <summary>Sets the language chosen at start and reads its texts afresh.</summary>
        public static void SetLanguageCode_Startup(string sLanguageCode)
        {
            SystemSettings.LanguageCode = sLanguageCode ?? string.Empty;
            lock (objLanguageLock)
                dictLanguageTexts.Clear();
        }

        /// <summary>The text of the key in the chosen language; the key itself when no language has it.</summary>
        public static string PopulateMultilangual(string sKey)
        {
            return FindMultilangual(sKey, SystemSettings.LanguageCode) ?? sKey ?? string.Empty;
        }

        /// <summary>The text of the key in the chosen language; the given default text when no language has it.</summary>
        public static string PopulateMultilangual_Original(string sKey, string sDefaultText)
        {
            return FindMultilangual(sKey, SystemSettings.LanguageCode) ?? sDefaultText ?? string.Empty;
        }

        /// <summary>The text of the key in the chosen language; the key itself when no language has it.</summary>
        public static string PopulateMultilangual_Original(string sKey)
        {
            return PopulateMultilangual_Original(sKey, sKey);
        }

        /// <summary>
        /// The name of the weekday (0 = Sunday, as DayOfWeek counts) in the given language: the
        /// text whose key is its English name, else that name.
        /// </summary>
        public static string GetWeekdayNameByIndex(int iIndex, string sLanguageCode)
        {
            string sName = ((DayOfWeek)(((iIndex % 7) + 7) % 7)).ToString();
            return FindMultilangual(sName, sLanguageCode) ?? sName;
        }

        /// <summary>The text of the key in the given language; the key itself when no language has it.</summary>
        public static string PopulateMultilangual(string sLanguageCode, string sKey)
        {
            return FindMultilangual(sKey, sLanguageCode) ?? sKey ?? string.Empty;
        }

        /// <summary>The texts of the three keys in the chosen language, joined by spaces.</summary>
        public static string PopulateMultilangual(string sKey1, string sKey2, string sKey3)
        {
            return PopulateMultilangual(sKey1) + " " + PopulateMultilangual(sKey2) + " " + PopulateMultilangual(sKey3);
        }

        /// <summary>
        /// The text of the key in the chosen language, else the given default text, with the
        /// placeholder {ApplicationName} replaced by the program's name.
        /// </summary>
        public static string PopulateMultilangual_ReplaceApplicationName(string sKey, string sDefaultText)
        {
            return PopulateMultilangual_Original(sKey, sDefaultText).Replace("{ApplicationName}", clsConst.Application_Name);
        }

        /// <summary>Replaces the key in the column of every row by its text in the chosen language.</summary>
        public static DataTable PopulateMultilangual_DataTable(DataTable dt, string sColumnName)
        {
            if (dt != null && dt.Columns.Contains(sColumnName))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr[sColumnName] != DBNull.Value)
                        dr[sColumnName] = PopulateMultilangual(dr[sColumnName].ToString());
                }
            }
            return dt;
        }

        /// <summary>Uses the texts of the given language from now on, read afresh from its file.</summary>
        public static void SetUsedLanguageFile(string sLanguageCode)
        {
            SetLanguageCode_Startup(sLanguageCode);
        }

        /// <summary>Whether the chosen language is written from right to left.</summary>
        public static bool IsRightToLeftLanguage()
        {
            return IsRightToLeftLanguage(SystemSettings.LanguageCode);
        }

        /// <summary>Whether the language (Arabic, Persian, Hebrew, Urdu, Kurdish) is written from right to left.</summary>
        public static bool IsRightToLeftLanguage(string sLanguageCode)
        {
            string sLanguage = (sLanguageCode ?? string.Empty).Trim().ToLowerInvariant().Split('-')[0];
            return sLanguage == "ar" || sLanguage == "fa" || sLanguage == "he" || sLanguage == "iw" || sLanguage == "ur" || sLanguage == "ku";
        }

        /// <summary>The name of the month (1 = January) in the given language: the text whose key is its English name, else that name.</summary>
        public static string GetMultilangualMonth(int iMonth, string sLanguageCode)
        {
            if (iMonth < 1 || iMonth > 13)
                return string.Empty;
            string sName = CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(iMonth);
            return FindMultilangual(sName, sLanguageCode) ?? sName;
        }

        /// <summary>The name of the weekday (0 = Sunday) in the given language.</summary>
        public static string GetMultilangualWeekday(int iIndex, string sLanguageCode)
        {
            return GetWeekdayNameByIndex(iIndex, sLanguageCode);
        }

        /// <summary>The seven weekday names in the chosen language, starting with the given first day of the week.</summary>
        public static string[] TimeZone_GetLanguageDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            string[] arrDays = new string[7];
            for (int i = 0; i < 7; i++)
                arrDays[i] = GetWeekdayNameByIndex((int)firstDayOfWeek + i, SystemSettings.LanguageCode);
            return arrDays;
        }

        /// <summary>Stores the user's own text for a key of the group (as the system setting "group.key") and hands it to the caller.</summary>
        public static void SavePriLangFromStr(string sText, string sKey, ref string sTarget, string sGroup)
        {
            string sValue = (sText ?? string.Empty).Trim();
            if (UpdateSystemSettings(sGroup + "." + sKey, sValue))
                sTarget = sValue;
        }

        /// <summary>The text of the key in the chosen language; empty when no language has it.</summary>
        public static string GetMultilangual(string sKey)
        {
            return FindMultilangual(sKey, SystemSettings.LanguageCode) ?? string.Empty;
        }
        /// <summary>The name of the month (1 = January) in the chosen language.</summary>
        public static string ReturnStringMonth(int iMonth)
        {
            return GetMultilangualMonth(iMonth, SystemSettings.LanguageCode);
        }
        /// <summary>The text of a numbered key in the chosen language; the given default text when no language has it.</summary>
        public static string PopulateMultilangual(int iKey, string sDefaultText)
        {
            return PopulateMultilangual_Original(iKey.ToString(), sDefaultText);
        }

        /// <summary>The name of a payroll cycle (counted from 1, as the setting stores it) in the chosen language.</summary>
        public static string GetPayrollCycleNameByIndex(int iIndex)
        {
            return PopulateMultilangual(GetEnum_PayrollCycle(iIndex.ToString()).ToString());
        }

        /// <summary>"True" for 1 (or "1"), else "False", in the chosen language.</summary>
        public static string ReturnStringTrueFalseByInt(object objValue)
        {
            return PopulateMultilangual(clsCommon.ToInt(objValue) == 1 ? "True" : "False");
        }
        /// <summary>The seven weekday names in the chosen language, starting with the given first day (as TimeZone_GetLanguageDayOfWeek).</summary>
        public static string[] TimeZone_GetLanDayOfWeek(DayOfWeek firstDayOfWeek)
        {
            return TimeZone_GetLanguageDayOfWeek(firstDayOfWeek);
        }
    }
}
