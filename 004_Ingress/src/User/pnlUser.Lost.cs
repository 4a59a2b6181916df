using System.Collections.Generic;
using System.Linq;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    public partial class pnlUser
    {
        /// <summary>
        /// Shows a text pick list's entries in the chosen language; the stored value stays the
        /// entry's own text (ValueMember Key, DisplayMember Value).
        /// </summary>
        private void Populate_Combobox_Multilangual(ComboBoxEdit cbo)
        {
            if (!(cbo.ItemsSource is IEnumerable<string> items))
                return;
            cbo.ItemsSource = items.Select(s => new KeyValuePair<string, string>(s, clsFuncs.PopulateMultilangual(s))).ToList();
            cbo.ValueMember = "Key";
            cbo.DisplayMember = "Value";
        }

        /// <summary>The dates shown match no preset period: the period box shows none (a custom range).</summary>
        private void LoadCustomDateRange()
        {
            cboDate.SelectedIndex = (int)CommonRange.None;
        }
    }
}
