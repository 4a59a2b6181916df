/*
 * Declares a delegate type inside the partial ReadFromUSB class and a small class that pairs one
 * integer with one string.
 */
using AppLib;
using DevExpress.Xpf.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using System.Windows;
using System.Windows.Controls;
using System.Dynamic;
using zkemkeeper;
using AppLib.Data;
using System.Data.SqlClient;
using AppLib.model;
using Newtonsoft.Json;
using System.Security.Cryptography;
using MessageBoxButton = System.Windows.MessageBoxButton;
using DevExpress.XtraReports.UI;
using System.Net.Cache;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    public partial class ReadFromUSB
    {
        /// <summary>
        /// The signature matches DependencyObject.SetValue(DependencyProperty, object), so that
        /// method can be wrapped in this delegate.
        /// </summary>
        private delegate void SetPropertyValueDelegate(System.Windows.DependencyProperty dp, object value);
    }

    /// <summary>
    /// Only auto-properties, with no validation or behavior, so any pairing of values is allowed.
    /// </summary>
    public class ComboBoxCollection // سلول های کمبو باکس
    {
        #region Properties
        public int iValue { get; set; }
        public string sValue { get; set; }
        #endregion
    }
}
