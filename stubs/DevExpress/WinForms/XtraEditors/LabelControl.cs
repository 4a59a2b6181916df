// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.LabelControl): a plain Label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }
}
