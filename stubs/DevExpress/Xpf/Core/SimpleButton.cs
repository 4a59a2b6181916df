// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.SimpleButton): a push button.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class SimpleButton : Button
    {
    }
}
