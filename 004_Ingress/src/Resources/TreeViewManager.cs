/*
 * Tracks which TreeViewItem the mouse is directly over and exposes that as a read-only attached
 * bool property. Each mouse enter or leave on any TreeViewItem clears the previously marked item.
 * It then raises a bubbling routed event from the element under the mouse, and the first
 * TreeViewItem that event reaches becomes the marked item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Ingress;

namespace Ingress.Resources
{
    public static class TreeViewManager
    {
        /// <summary>
        /// The one item that coercion reports as true, shared by the coerce callback and both
        /// handlers.
        /// </summary>
        private static TreeViewItem currentItem;

        private static readonly DependencyPropertyKey IsMouseDirectlyOverItemKey;

        public static readonly DependencyProperty IsMouseDirectlyOverItemProperty;

        private static readonly RoutedEvent UpdateOverItemEvent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsMouseDirectlyOverItem(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMouseDirectlyOverItemProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object CoerceIsMouseDirectlyOverItem(DependencyObject obj, object value)
        {
            // The incoming value is ignored, so the result depends only on whether this object is
            // the shared current item.
            if (obj == currentItem)
                return true;

            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TreeViewManager()
        {
            currentItem = null;

            IsMouseDirectlyOverItemKey =
                DependencyProperty.RegisterAttachedReadOnly(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(874982), typeof(bool), typeof(TreeViewManager),
                new FrameworkPropertyMetadata(null, new CoerceValueCallback(CoerceIsMouseDirectlyOverItem)));

            IsMouseDirectlyOverItemProperty = IsMouseDirectlyOverItemKey.DependencyProperty;

            UpdateOverItemEvent = EventManager.RegisterRoutedEvent(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(875032), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewManager));

            // Passing true means these handlers run even when another handler has already marked
            // the mouse event handled.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), TreeViewItem.MouseEnterEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), TreeViewItem.MouseLeaveEvent, new MouseEventHandler(OnMouseTransition), true);
            EventManager.RegisterClassHandler(typeof(TreeViewItem), UpdateOverItemEvent, new RoutedEventHandler(OnUpdateOverItem));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnUpdateOverItem(object sender, RoutedEventArgs e)
        {
            // The innermost TreeViewItem around the element under the mouse gets the bubbling
            // event first. Marking it handled below stops outer items from taking over
            // currentItem.
            currentItem = sender as TreeViewItem;
            currentItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);

            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnMouseTransition(object sender, MouseEventArgs e)
        {
            lock (IsMouseDirectlyOverItemProperty)
            {
                if (currentItem != null)
                {
                    var previousItem = currentItem;
                    // Clearing currentItem before invalidating makes the previous item's value
                    // coerce to false.
                    currentItem = null;
                    previousItem.InvalidateProperty(IsMouseDirectlyOverItemProperty);
                }

                var element = Mouse.DirectlyOver;
                // With nothing under the mouse, no item is marked and every item reads false.
                if (element != null)
                {
                    var args = new RoutedEventArgs(UpdateOverItemEvent);
                    element.RaiseEvent(args);
                }
            }
        }


    }
}
