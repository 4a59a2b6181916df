// Stand-in for VideoOS.Platform.UI.ItemPickerForm: the dialog that picks an item of a kind from
// the given items.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Lists only the given top-level items of KindFilter's kind, without the SDK picker's tree of
    /// children; AutoAccept is ignored.
    /// </summary>
    public class ItemPickerForm : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };

        public ItemPickerForm()
        {
            Controls.Add(list);
            list.DoubleClick += (sender, e) =>
            {
                if (SelectedItem != null)
                    DialogResult = DialogResult.OK;
            };
        }

        public Guid KindFilter { get; set; }

        public bool AutoAccept { get; set; }

        public Item SelectedItem => list.SelectedItem as Item;

        public void Init(List<Item> items)
        {
            list.Items.Clear();
            foreach (Item item in items)
                if (item.FQID.Kind == KindFilter)
                    list.Items.Add(item);
        }
    }
}
