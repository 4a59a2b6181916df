/*
 * Declares two private delegate signatures on this window class: one for showing a message and one
 * for setting a dependency property.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using VideoOS.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser : DXWindow
    {
        private delegate void ShowMessageDelegate(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// The value is typed as object, so one delegate fits any property type.
        /// </summary>
        private delegate void SetPropertyDelegate(DependencyProperty dp, object value);
    }
}
