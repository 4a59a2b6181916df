// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Controls.ImageComboBoxItem): one
// entry of an ImageComboBoxEdit, shown by its description.
namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }
}
