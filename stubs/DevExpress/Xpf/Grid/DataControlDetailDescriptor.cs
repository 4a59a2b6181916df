// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.DataControlDetailDescriptor, a detail grid that
// shows the rows a master row's field holds.
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public DataControlBase DataControl { get; set; }

        public string ItemsSourcePath { get; set; }

        public BindingBase ItemsSourceBinding { get; set; }
    }
}
