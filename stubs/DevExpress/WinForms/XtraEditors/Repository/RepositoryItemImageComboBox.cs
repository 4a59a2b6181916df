// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox):
// the settings of an ImageComboBoxEdit (its items, buttons and image list).
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemImageComboBox : Component, ISupportInitialize
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public object SmallImages { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
