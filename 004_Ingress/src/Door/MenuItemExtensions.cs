/*
 * Builds a context-menu item from a caption string, with the given click handler attached and its
 * enabled state set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    /// <summary>Context menu items made from their caption.</summary>
    public static class MenuItemExtensions
    {
        public static MenuItem GetMenuItem(this string header, RoutedEventHandler click, bool isEnabled)
        {
            MenuItem item = new MenuItem { Header = header, IsEnabled = isEnabled };
            item.Click += click;
            return item;
        }
    }
}
