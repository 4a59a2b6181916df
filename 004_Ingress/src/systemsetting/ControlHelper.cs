using DevExpress.Xpf.Editors;

namespace Ingress.systemsetting
{
    /// <summary>Setting the value of the settings screen's editors.</summary>
    public static class ControlHelper
    {
        /// <summary>Selects the item of the list whose text or value is the given value; with none, the list keeps the value as its edit value.</summary>
        public static void SetDevExpDropdownValue(ref ComboBoxEdit cbo, string value)
        {
            for (int i = 0; i < cbo.Items.Count; i++)
            {
                object item = cbo.Items[i];
                if (item != null && (item.ToString() == value || (item is ComboBoxEditItem cbi && cbi.Tag is object[] tag && tag[0].ToString() == value)))
                {
                    cbo.SelectedIndex = i;
                    return;
                }
            }
            cbo.EditValue = value;
        }

        public static void SetDevExpTextEdit(TextEdit txt, string value)
        {
            txt.EditValue = value;
        }
    }
}
