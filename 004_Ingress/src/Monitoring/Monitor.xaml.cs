/*
 * Supplies WPF helpers for the monitoring panel. A nested helper adds health event rows to the
 * panel's shared table under its lock and then refreshes the grid. Delegate signatures describe
 * panel callbacks. Value converters map a colour key or a temperature reading to a brush, a
 * visibility or a font weight, and DevExpress grid template selectors pick a cell template from a
 * row property's value. The three temperature converters share one rule: a reading at or above
 * SystemSettings.TemperatureThreshold is highlighted. Every converter's Convert and every selector
 * catches exceptions and falls back to a neutral result such as null, Collapsed, black or normal
 * weight.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Windows.Markup;
using Jqjn5mRAshI2bvUF4lw;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : UserControl
    {
        private sealed partial class HealthRowsClosure
        {
            /// <summary>
            /// Adds one row per event in list to the owning panel's health table and then reloads
            /// its grid. Each row is inserted at index 0, so the list order is reversed on top of
            /// the existing rows: events A, B, C end up as rows C, B, A.
            /// </summary>
            internal void InsertHealthRows()
            {
                try
                {
                    // All inserts run as one batch under Lock_HealthMonitor, so other holders of
                    // that lock never see a half-inserted batch; the grid reload runs after the
                    // lock is released.
                    lock (owner.Lock_HealthMonitor)
                    {
                        foreach (AppLib.model.EventLog eventLog in list)
                        {
                            // NewRow only creates a blank row with the table's schema; the row
                            // returned from GetMonitoringHealthDataRow, built on that blank row,
                            // is what gets inserted.
                            owner.dtHealthMonitor.Rows.InsertAt(clsFuncs.GetMonitoringHealthDataRow(owner.dtHealthMonitor.NewRow(), eventLog), 0);
                        }
                    }
                    owner.LoadGridHealthMonitor();
                }
                catch (System.Exception ex)
                {
                    // Any failure, including one during the reload, is logged with only the
                    // exception message and is not rethrown, so rows inserted before the failure
                    // stay in the table.
                    clsFuncs.WriteErrorLog(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2019622), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2019646), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2019740), ex.Message);
                }
            }
        }

        /// <summary>
        /// Callback signatures for the panel: the parameterless ones cover refresh, load, clear and
        /// reset actions, and the others take a door or row id, a door Grid, a bitmap, a visual map
        /// id or the last verified user's details.
        /// </summary>
        private delegate void RefreshDelegate();
        private delegate void UpdateDelegate();
        private delegate void LoadDelegate();
        private delegate void DoorDelegate(string idDoor);
        private delegate void RowDelegate(string idRow);
        private delegate void ShowLastUserDelegate(bool showUserImage, objLastVeriedUserInfo lastUserInfo);
        private delegate void DoorStatusDelegate(string idDoor);
        private delegate void DoorGridDelegate(Grid door);
        private delegate void ImageDelegate(BitmapImage bi);
        private delegate void GridBorderDelegate(Grid grd, bool border);
        private delegate void VisualMapDelegate(string idVisualMap);
        private delegate void ClearDelegate();
        /// <summary>
        /// The only delegate here that returns a value, a Grid found from a door id.
        /// </summary>
        private delegate Grid GetDoorGridDelegate(string idDoor);
        private delegate void ResetDelegate();
        private delegate void ReloadDelegate();
    }

    /// <summary>
    /// Turns a string key into a brush taken from MainWindow.BackgroundColor, for binding a
    /// background in XAML.
    /// </summary>
    public class ChangeGridBackgroundColor : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null, empty or non-string value gives null, which leaves the bound property
                // without a brush; a key absent from the dictionary also ends in null.
                if (string.IsNullOrEmpty(value as string)) { return null; }
                SolidColorBrush scb;
                if (MainWindow.BackgroundColor.TryGetValue((string) value, out scb)) { return (scb); }
            }
            catch
            {
            }
            return(null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way only, so a two-way binding through this converter throws here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning the instance lets XAML use the converter inline as a markup extension without
        /// declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
namespace Ingress.Monitoring.Selectors
{
    /// <summary>
    /// Shows the playback CCTV cell template only for users with the PlaybackCCTV privilege and
    /// only on rows whose selected property equals a fixed string. Every other case returns null,
    /// so the grid uses its default cell template.
    /// </summary>
    class PlaybackCctvTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object a, System.Windows.DependencyObject b)
        {
            try
            {
                if (!AppLib.IngressLib.UserPrivilege.Monitoring.PlaybackCCTV)
                    return null;
                DevExpress.Xpf.Grid.GridCellData c = (DevExpress.Xpf.Grid.GridCellData)a;
                // The property is read through TypeDescriptor, so any row object type works. If
                // the property is missing, the indexer gives null and the GetValue call throws; a
                // non-string value becomes null and never matches. Both cases end in the default
                // template.
                string d = System.ComponentModel.TypeDescriptor.GetProperties(c.Data)[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074464)].GetValue(c.Data) as string;
                if (d == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074484))
                {
                    // FindResource searches from the cell element upward through its resources; a
                    // missing key throws and the catch turns that into null.
                    return (System.Windows.DataTemplate)((System.Windows.FrameworkElement)b).FindResource(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074490));
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
namespace Ingress.Monitoring.Selectors
{
    /// <summary>
    /// Same privilege check and match rule as PlaybackCctvTemplateSelector, but with its own
    /// property name, compared value and template key.
    /// </summary>
    class PlaybackCctvTemplateSelector2 : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object a, System.Windows.DependencyObject b)
        {
            try
            {
                if (!AppLib.IngressLib.UserPrivilege.Monitoring.PlaybackCCTV)
                    return null;
                DevExpress.Xpf.Grid.GridCellData c = (DevExpress.Xpf.Grid.GridCellData)a;
                string d = System.ComponentModel.TypeDescriptor.GetProperties(c.Data)[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074508)].GetValue(c.Data) as string;
                if (d == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074528))
                {
                    return (System.Windows.DataTemplate)((System.Windows.FrameworkElement)b).FindResource(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074534));
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
namespace Ingress.Monitoring.Selectors
{
    /// <summary>
    /// Same privilege check and match rule as PlaybackCctvTemplateSelector, again with its own
    /// property name, compared value and template key.
    /// </summary>
    class PlaybackCctvTemplateSelector3 : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object a, System.Windows.DependencyObject b)
        {
            try
            {
                if (!AppLib.IngressLib.UserPrivilege.Monitoring.PlaybackCCTV)
                    return null;
                DevExpress.Xpf.Grid.GridCellData c = (DevExpress.Xpf.Grid.GridCellData)a;
                string d = System.ComponentModel.TypeDescriptor.GetProperties(c.Data)[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074552)].GetValue(c.Data) as string;
                if (d == ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074572))
                {
                    return (System.Windows.DataTemplate)((System.Windows.FrameworkElement)b).FindResource(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074578));
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
namespace Ingress.Monitoring
{
    /// <summary>
    /// Plain holder for the details of the last verified user, passed through ShowLastUserDelegate.
    /// All values except IsProcess are kept as strings, including both date fields.
    /// </summary>
    public class objLastVeriedUserInfo
    {
        string userImage;
        public string UserImage
        {
            get { return userImage; }
            set { userImage = value; }
        }
        string oriDateTime;
        public string Ori_DateTime
        {
            get { return oriDateTime; }
            set { oriDateTime = value; }
        }
        string displayDate;
        public string DisplayDate
        {
            get { return displayDate; }
            set { displayDate = value; }
        }
        string department;
        public string Department
        {
            get { return department; }
            set { department = value; }
        }
        string doorName;
        public string DoorName
        {
            get { return doorName; }
            set { doorName = value; }
        }
        string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        string userID;
        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        bool isProcess;
        public bool IsProcess
        {
            get { return isProcess; }
            set { isProcess = value; }
        }
    }

    /// <summary>
    /// Makes an element visible only when the bound reading is at or above
    /// SystemSettings.TemperatureThreshold. With a threshold of 37.5, "37.5" gives Visible and
    /// "37.4" gives Collapsed.
    /// </summary>
    public class TemperatureImageConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null) //ValueConverteres are multi-use and thus shared, hence cannot count on this to be non-null
                    return Visibility.Collapsed;

                // The value is tested through ToString, so numbers and numeric strings go through
                // the same path; empty text is treated like null.
                if (string.IsNullOrEmpty(value.ToString()))
                {
                    return Visibility.Collapsed;
                }

                if (clsCommon.ToDouble(value.ToString()) >= SystemSettings.TemperatureThreshold)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
            catch (System.Exception ex)
            {
                // A failure is logged with the full exception text, and the element stays
                // collapsed.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074596), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074676), ex.ToString());
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// The converter is for display only, so nothing is converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    /// <summary>
    /// Uses the same threshold test as TemperatureImageConverter, giving a red brush at or above
    /// the threshold and black otherwise. A new brush is created on every call.
    /// </summary>
    public class TemperatureFontColorConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null) //ValueConverteres are multi-use and thus shared, hence cannot count on this to be non-null
                    return new SolidColorBrush(System.Windows.Media.Colors.Black);

                if (string.IsNullOrEmpty(value.ToString()))
                {
                    return new SolidColorBrush(System.Windows.Media.Colors.Black);
                }

                if (clsCommon.ToDouble(value.ToString()) >= SystemSettings.TemperatureThreshold)
                    return new SolidColorBrush(System.Windows.Media.Colors.Red);

                return new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074742), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074830), ex.ToString());
            }
            return new SolidColorBrush(System.Windows.Media.Colors.Black);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    /// <summary>
    /// Uses the same threshold test again, giving bold at or above the threshold and normal
    /// otherwise, so all three temperature converters agree on which readings stand out.
    /// </summary>
    public class TemperatureFontWeightConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null) //ValueConverteres are multi-use and thus shared, hence cannot count on this to be non-null
                    return FontWeights.Normal;

                if (string.IsNullOrEmpty(value.ToString()))
                {
                    return FontWeights.Normal;
                }

                if (clsCommon.ToDouble(value.ToString()) >= SystemSettings.TemperatureThreshold)
                    return FontWeights.Bold;

                return FontWeights.Normal;
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074896), ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1074986), ex.ToString());
            }
            return FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
namespace Ingress.Monitoring.Selectors
{
    /// <summary>
    /// Picks a template only when the row type has a certain property and the value read is a
    /// non-empty string; otherwise it returns null and the default template applies.
    /// </summary>
    class OptionalValueTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object a, System.Windows.DependencyObject b)
        {
            try
            {
                DevExpress.Xpf.Grid.GridCellData c = (DevExpress.Xpf.Grid.GridCellData)a;
                PropertyDescriptor pd;
                // The descriptor is checked first, so row types without this property get the
                // default template without going through an exception.
                pd = TypeDescriptor.GetProperties(c.Data)[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1075052)];
                if (pd == null)
                    return null;
                // The value comes from a second lookup; if that property is absent, GetValue is
                // called on null and throws, and the catch returns null.
                string cellValue = TypeDescriptor.GetProperties(c.Data)[ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1075070)].GetValue(c.Data) as string;
                return (string.IsNullOrEmpty(cellValue)) ? null : (DataTemplate)((FrameworkElement)b).FindResource(ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1075088));
            }
            catch
            {
                // A cell data object of the wrong type, a missing resource or any other error all
                // give null.
                return null;
            }
        }
    }
}
