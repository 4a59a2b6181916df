// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs): the tab selection before and after a change.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(RoutedEvent routedEvent, int oldSelectedIndex, int newSelectedIndex, object oldSelectedItem, object newSelectedItem)
            : base(routedEvent)
        {
            OldSelectedIndex = oldSelectedIndex;
            NewSelectedIndex = newSelectedIndex;
            OldSelectedItem = oldSelectedItem;
            NewSelectedItem = newSelectedItem;
        }

        public int OldSelectedIndex { get; }

        public int NewSelectedIndex { get; }

        public object OldSelectedItem { get; }

        public object NewSelectedItem { get; }
    }
}
