// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.TabControlSelectionChangingEventArgs): a tab change that a handler may cancel.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangingEventArgs : TabControlSelectionChangedEventArgs
    {
        public TabControlSelectionChangingEventArgs(RoutedEvent routedEvent, int newSelectedIndex)
            : base(routedEvent, newSelectedIndex)
        {
        }

        public bool Cancel { get; set; }
    }
}
