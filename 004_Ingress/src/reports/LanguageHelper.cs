using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Editors;

namespace Ingress.reports
{
    // The languages a scheduled report can be written in: those with a text file in the program's
    // Language folder (Language\en-US.txt), by code, in the order of their codes.
    internal static class LanguageHelper
    {
        public static List<string> GetLanguageCodes()
        {
            string sStartupPath = string.IsNullOrEmpty(AppLib.IngressLib.SystemSettings.StartupPath) ? AppDomain.CurrentDomain.BaseDirectory : AppLib.IngressLib.SystemSettings.StartupPath;
            string sFolder = Path.Combine(sStartupPath, "Language");
            List<string> codes = Directory.Exists(sFolder)
                ? Directory.GetFiles(sFolder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(c => c, StringComparer.OrdinalIgnoreCase).ToList()
                : new List<string>();
            if (codes.Count == 0)
                codes.Add("en-US");
            return codes;
        }

        /// <summary>Fills the box with the languages and selects the given one (else the item at defaultIndex).</summary>
        public static void LoadItem(ref ComboBoxEdit box, string languageCode, int defaultIndex)
        {
            box.Items.Clear();
            foreach (string code in GetLanguageCodes())
                box.Items.Add(code);
            int index = GetLanguageIndex(languageCode);
            box.SelectedIndex = index >= 0 ? index : defaultIndex;
        }

        /// <summary>The position of the language in the list; -1 when it has no file.</summary>
        public static int GetLanguageIndex(string languageCode)
        {
            return GetLanguageCodes().FindIndex(c => string.Equals(c, languageCode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The position of a stored language in the list; the first language when it has no file.</summary>
        public static int ComboBoxLanguageSelect(string languageCode)
        {
            return Math.Max(0, GetLanguageIndex(languageCode));
        }

        /// <summary>The code of the language at the position; "" outside the list.</summary>
        public static string GetLanguageName(int index)
        {
            List<string> codes = GetLanguageCodes();
            return index >= 0 && index < codes.Count ? codes[index] : string.Empty;
        }
    }
}
