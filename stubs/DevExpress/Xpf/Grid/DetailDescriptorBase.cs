// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.DetailDescriptorBase, what a master row shows
// when expanded.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class DetailDescriptorBase : FrameworkContentElement
    {
    }
}
