// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection):
// the items of an ImageComboBoxEdit; tells its editor before and after each change.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public event EventHandler Changing;

        public event EventHandler Changed;

        public void Add(string description, object value, int imageIndex)
        {
            Add(new ImageComboBoxItem(description, value, imageIndex));
        }

        protected override void InsertItem(int index, ImageComboBoxItem item)
        {
            Changing?.Invoke(this, EventArgs.Empty);
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, ImageComboBoxItem item)
        {
            Changing?.Invoke(this, EventArgs.Empty);
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            Changing?.Invoke(this, EventArgs.Empty);
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            Changing?.Invoke(this, EventArgs.Empty);
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
