/*
 * Adds to the daily attendance panel a private delegate type for methods that set a WPF dependency
 * property to a given value.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using System.Windows.Controls.Primitives;
using System.Web;
#pragma warning disable CS0105
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using VideoOS.Platform;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;
#pragma warning restore CS0105
using Newtonsoft.Json;
namespace Ingress.Attendance
{
    /// <summary>
    /// Holds logic for Daily Attendance Sheet
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Its signature matches DependencyObject.SetValue(DependencyProperty, object), so a
        /// control's SetValue can be bound to it and called through the delegate.
        /// </summary>
        private delegate void DependencyPropertySetter(DependencyProperty dp, object value);
    }
}
