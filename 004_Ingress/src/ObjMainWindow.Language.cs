using System;
using System.Globalization;
using System.IO;
using DevExpress.Xpf.Editors;

namespace Ingress
{
    public partial class ObjMainWindow
    {
        /// <summary>
        /// Fills the language list with the languages the program has a file for (Language\*.txt
        /// beside it), each under its own name with its code in Tag[0], and selects the given one.
        /// </summary>
        public void LoadLanguage(ref ComboBoxEdit cboLanguage, string languageCode)
        {
            cboLanguage.Items.Clear();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language");
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.txt"))
            {
                string code = Path.GetFileNameWithoutExtension(file);
                string name = code;
                try { name = new CultureInfo(code).NativeName; }
                catch (CultureNotFoundException) { }
                ComboBoxEditItem item = new ComboBoxEditItem { Content = name, Tag = new object[] { code } };
                cboLanguage.Items.Add(item);
                if (string.Equals(code, languageCode, StringComparison.OrdinalIgnoreCase))
                    cboLanguage.SelectedItem = item;
            }
        }
    }
}
