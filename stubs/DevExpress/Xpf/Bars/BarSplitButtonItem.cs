// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.BarSplitButtonItem): a button with a drop-down of more items.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    [ContentProperty("Items")]
    public class BarSplitButtonItem : BarButtonItem
    {
        public BarSplitButtonItem()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public ObservableCollection<BarItem> Items { get; }
    }
}
