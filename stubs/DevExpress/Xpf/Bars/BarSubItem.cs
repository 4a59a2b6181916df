// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.BarSubItem): a bar or ribbon item that opens a menu of more items.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    [ContentProperty("Items")]
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public ObservableCollection<BarItem> Items { get; }
    }
}
