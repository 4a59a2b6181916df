// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.Native.LayoutHelper): finds elements in the visual tree.
using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        public static FrameworkElement FindElement(FrameworkElement treeRoot, Predicate<FrameworkElement> predicate)
        {
            if (treeRoot == null)
                return null;
            if (predicate(treeRoot))
                return treeRoot;
            int count = VisualTreeHelper.GetChildrenCount(treeRoot);
            for (int i = 0; i < count; i++)
            {
                FrameworkElement found = FindElement(VisualTreeHelper.GetChild(treeRoot, i) as FrameworkElement, predicate);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static FrameworkElement FindElementByName(FrameworkElement treeRoot, string name)
        {
            return FindElement(treeRoot, element => element.Name == name);
        }

        public static T FindElementByType<T>(FrameworkElement treeRoot) where T : FrameworkElement
        {
            return (T)FindElement(treeRoot, element => element is T);
        }

        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            while (child != null)
            {
                if (child is T found)
                    return found;
                child = child is Visual ? VisualTreeHelper.GetParent(child) : LogicalTreeHelper.GetParent(child);
            }
            return null;
        }
    }
}
