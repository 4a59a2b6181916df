/*
 * Adds to the export window a private delegate type for methods that assign a value to a given
 * dependency property.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Ingress.Classes;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
namespace Ingress.Attendance
{
    public partial class winExportAtt : DXWindow
    {
        
        /// <summary>
        /// Matches the signature of DependencyObject.SetValue(DependencyProperty, object), so that
        /// method can be bound to an instance of this delegate.
        /// </summary>
        private delegate void DependencyPropertySetter(DependencyProperty dp, object value);
    }
}
