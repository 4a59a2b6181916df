// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.DXBorder): the border that the themed templates draw with.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXBorder : Decorator
    {
    }
}
