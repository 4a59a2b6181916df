// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.ImageComboBoxEdit): a drop-down
// list of the items in Properties.Items. EditValue is the selected item's value and is kept while
// the items are cleared and added again, as the editor it stands in for does.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Mirrors Properties.Items into the ComboBox's own list whenever that collection changes,
    /// restoring the row whose value equals EditValue; unlike DevExpress, which draws each item's
    /// image from SmallImages, this stub shows only descriptions.
    /// </summary>
    public class ImageComboBoxEdit : ComboBox
    {
        private object editValue;
        private bool itemsChanging;

        public ImageComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemImageComboBox();
            Properties.Items.Changing += (s, e) => itemsChanging = true;
            Properties.Items.Changed += (s, e) => SyncItems();
        }

        public RepositoryItemImageComboBox Properties { get; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Equals(Properties.Items[i].Value, value)) { SelectedIndex = i; return; }
                SetEditValue(value);
            }
        }

        private void SetEditValue(object value)
        {
            if (Equals(editValue, value)) return;
            editValue = value;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SyncItems()
        {
            Items.Clear();
            int selected = -1;
            foreach (ImageComboBoxItem item in Properties.Items)
            {
                if (selected < 0 && editValue != null && Equals(item.Value, editValue)) selected = Items.Count;
                Items.Add(item);
            }
            base.SelectedIndex = selected;
            itemsChanging = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (itemsChanging) return;
            if (SelectedIndex >= 0) SetEditValue(Properties.Items[SelectedIndex].Value);
            base.OnSelectedIndexChanged(e);
        }
    }
}
