namespace Ingress.systemsetting
{
    // Members of pnlSettingsVer2 that its pieces call and whose piece is lost.
    public partial class pnlSettingsVer2
    {
        /// <summary>The position of the language (its code) in the language lists; the first when it is not listed.</summary>
        private int GetIndex(string languageCode)
        {
            for (int i = 0; i < cboLanguage.Items.Count; i++)
            {
                object item = cboLanguage.Items[i];
                if (item != null && (item.ToString() == languageCode || (item is DevExpress.Xpf.Editors.ComboBoxEditItem cbi && cbi.Tag is object[] tag && tag[0].ToString() == languageCode)))
                    return i;
            }
            return 0;
        }

        /// <summary>Fills a language list (cboLanguage, cboVMSLanguage) with the languages as the setup wizard fills its own, the chosen one selected.</summary>
        private void cboLanguage_Initialized(object sender, System.EventArgs e)
        {
            DevExpress.Xpf.Editors.ComboBoxEdit cbo = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;
            MainWindow.objMainWindow.LoadLanguage(ref cbo, AppLib.IngressLib.SystemSettings.LanguageCode);
        }
    }
}
