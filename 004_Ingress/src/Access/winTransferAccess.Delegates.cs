/*
 * Declares private delegate signatures for reporting transfer messages and for setting dependency
 * property values on this window.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using System.Drawing.Imaging;
using VideoOS.Platform.SDK;
using System.DirectoryServices;
using AppLib;
using AppLib.Data;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferAccess.xaml
    /// </summary>
    public partial class winTransferAccess : DXWindow
    {
        /// <summary>
        /// isError marks whether the message for this access and target is an error.
        /// </summary>
        private delegate void TransferMessageHandler(string sAccess, string sTarget, string sMessage, bool isError);
        /// <summary>
        /// Same parameter shape as DependencyObject.SetValue.
        /// </summary>
        private delegate void SetPropertyHandler(DependencyProperty dp, object value);
    }
}
