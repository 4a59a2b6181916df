/*
 * Lets a report pick a sort field and a direction from two combo boxes of key/caption pairs. init
 * fills the direction list with ASC and DESC, and PopulateComboBox fills the field list from the
 * caller's dictionary; each list starts on its first item.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Ingress
{
    // The order and direction of a report: cboOrderBy's value is the field to sort by, cboDirection's
    // the SQL direction.
    public partial class SortOrderSelection : UserControl
    {
        public SortOrderSelection()
        {
            InitializeComponent();
        }

        public void init()
        {
            // The text carries one entry per language code, separated by '|', and
            // PopulateMultilangual turns it into the header.
            gbSortOrder.Header = AppLib.lib.clsFuncs.PopulateMultilangual("EN:Sort Order|AR:ترتيب|TR:Sıralama");
            cboDirection.ItemsSource = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ASC", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Ascending|AR:تصاعدي|TR:Artan")),
                new KeyValuePair<string, string>("DESC", AppLib.lib.clsFuncs.PopulateMultilangual("EN:Descending|AR:تنازلي|TR:Azalan"))
            };
            cboDirection.SelectedIndex = 0;
        }

        public void PopulateComboBox(Dictionary<string, string> items)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, string> item in items)
                list.Add(new KeyValuePair<string, string>(item.Key, AppLib.lib.clsFuncs.PopulateMultilangual(item.Value)));
            cboOrderBy.ItemsSource = list;
            cboOrderBy.SelectedIndex = 0;
        }
    }
}
