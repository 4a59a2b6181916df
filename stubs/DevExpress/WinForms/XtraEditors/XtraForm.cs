// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.XtraForm): a plain Form.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }
    }
}
