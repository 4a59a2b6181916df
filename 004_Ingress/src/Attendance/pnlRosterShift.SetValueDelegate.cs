/*
 * Declares a nested delegate type in pnlRosterShift for methods taking a dependency property and a
 * new value.
 */
using AppLib.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlRosterShift.xaml
    /// </summary>
    public partial class pnlRosterShift : UserControl
    {
        /// <summary>
        /// Matches DependencyObject.SetValue(DependencyProperty, object), so that method can be
        /// bound to this delegate.
        /// </summary>
        delegate void dlgSetDPValue(DependencyProperty dp, object value);
    }
}
