using System.ComponentModel;
using System.Windows;

namespace Ingress.Access
{
    /// <summary>Sets a dependency property of an element, named by text; nothing when the element has none of that name.</summary>
    public static class DISetPropertyValue
    {
        public static void ForDependencyProperty(DependencyObject target, object value, string propertyName)
        {
            DependencyPropertyDescriptor descriptor = DependencyPropertyDescriptor.FromName(propertyName, target.GetType(), target.GetType());
            if (descriptor != null && !descriptor.IsReadOnly)
                target.SetValue(descriptor.DependencyProperty, value);
        }
    }
}
