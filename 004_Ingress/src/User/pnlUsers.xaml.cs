/*
 * RegExConverter ignores the bound value and returns a time format string picked from the system
 * time-format setting. Because ProvideValue returns the instance itself, XAML can use it inline as
 * a markup extension. pnlUser adds a delegate type that takes a dependency property and a value.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using System;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    public partial class pnlUser : UserControl
    {
        private delegate void ProPasswordCallback(DependencyProperty dp, object value);
    }

    public class RegExConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // With Hour12, 15:05 formats as "03:05 PM"; otherwise the HH pattern gives "15:05
                // PM".
                if (IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
                    return "hh:mm tt";
                else
                    return "HH:mm tt";
            }
            catch (Exception exp)
            {
                // If the settings lookup throws, the error is logged under the module name and an
                // empty format string is returned.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "RegExConverter", "Convert", exp.ToString());
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning null means the binding can only be used one way.
            return null;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
