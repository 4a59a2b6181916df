// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.DXTabControl): a tab control that raises
// SelectionChanging (which may cancel the change) and SelectionChanged with the old and new tab,
// and shows or hides single tabs.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl
    {
        public static readonly new RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Direct, typeof(TabControlSelectionChangedEventHandler), typeof(DXTabControl));

        public static readonly RoutedEvent SelectionChangingEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanging", RoutingStrategy.Direct, typeof(TabControlSelectionChangingEventHandler), typeof(DXTabControl));

        private bool reverting;

        public new event TabControlSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public event TabControlSelectionChangingEventHandler SelectionChanging
        {
            add { AddHandler(SelectionChangingEvent, value); }
            remove { RemoveHandler(SelectionChangingEvent, value); }
        }

        public void ShowTabItem(DXTabItem item, bool selectItem)
        {
            item.Visibility = Visibility.Visible;
            if (selectItem)
                SelectedItem = item;
        }

        public void HideTabItem(DXTabItem item, bool selectNext)
        {
            item.Visibility = Visibility.Collapsed;
            if (!selectNext || SelectedItem != item)
                return;
            foreach (object other in Items)
            {
                if (other is UIElement element && element.Visibility == Visibility.Visible)
                {
                    SelectedItem = other;
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike the library, where SelectionChanging comes before the tab changes, here it is
        /// raised after the base control has already moved the selection, so SelectedIndex already
        /// holds the new tab. A cancel is then undone by setting SelectedIndex back to the old tab,
        /// and the reverting flag keeps that step from raising the events again.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (reverting || e.Source != this)
                return;
            object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            int oldIndex = oldItem == null ? -1 : Items.IndexOf(oldItem);
            TabControlSelectionChangingEventArgs changing = new TabControlSelectionChangingEventArgs(SelectionChangingEvent, SelectedIndex);
            RaiseEvent(changing);
            if (changing.Cancel)
            {
                reverting = true;
                try { SelectedIndex = oldIndex; }
                finally { reverting = false; }
                return;
            }
            RaiseEvent(new TabControlSelectionChangedEventArgs(SelectionChangedEvent, SelectedIndex));
        }
    }
}
