// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.SimpleButton): a plain Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
    }
}
