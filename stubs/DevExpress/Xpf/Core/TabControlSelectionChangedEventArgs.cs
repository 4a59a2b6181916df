// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs): the tab selected after a change.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(RoutedEvent routedEvent, int newSelectedIndex)
            : base(routedEvent)
        {
            NewSelectedIndex = newSelectedIndex;
        }

        public int NewSelectedIndex { get; }
    }
}
