// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.FormIconOptions): the icon it is
// given becomes the form's icon.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        private readonly Form owner;

        public FormIconOptions(Form owner)
        {
            this.owner = owner;
        }

        public Icon Icon
        {
            get { return owner.Icon; }
            set { if (value != null) owner.Icon = value; }
        }
    }
}
