/*
 * Declares a nested delegate type for methods that assign a value to a dependency property.
 */
using System.Windows;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    public partial class winMultipleChange : DXWindow
    {
        private delegate void SetPropertyDelegate(DependencyProperty dp, object value);
    }
}
