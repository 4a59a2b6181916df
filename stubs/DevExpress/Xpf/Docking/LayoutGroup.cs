// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.LayoutGroup): a group of dock items laid out side by side.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += (sender, e) =>
            {
                panel.Children.Clear();
                foreach (BaseLayoutItem item in Items)
                    panel.Children.Add(item);
            };
            Content = panel;
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        public Orientation Orientation
        {
            get { return panel.Orientation; }
            set { panel.Orientation = value; }
        }
    }
}
