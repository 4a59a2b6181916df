// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.DockLayoutManager): hosts the root group of a dock layout.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : ContentControl
    {
        public LayoutGroup LayoutRoot
        {
            get { return Content as LayoutGroup; }
            set { Content = value; }
        }
    }
}
