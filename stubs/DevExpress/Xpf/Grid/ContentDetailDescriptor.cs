// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ContentDetailDescriptor, a template that shows a
// master row's details.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class ContentDetailDescriptor : DetailDescriptorBase
    {
        public DataTemplate ContentTemplate { get; set; }
    }
}
