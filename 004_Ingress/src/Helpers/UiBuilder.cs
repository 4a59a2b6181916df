/*
 * Builds WPF pieces and lookup values for the module's screens: icon images chosen by brush or
 * report key, colour swatch combo items, brushes picked by numeric code, a device-info tooltip
 * grid, a grouped device tree and a single DeviceInfo entry made from login data. Image URIs
 * mostly start from a "/<ModuleName>;component/" prefix, so they resolve against the module
 * assembly's resources. Data comes from Function calls that return DataTables, and most methods
 * answer a null or empty table with false, an empty string or null instead of throwing.
 * lZw1llNpHQc reuses CreateDeviceInfoTip for its tooltip, and FillDeviceTree relies on
 * TreeViewHelpers.ControlInvoker to create nodes and set their counts.
 */
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Printing;
using Ingress.User;

using System;
using System.Data;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.ServiceModel;

namespace Ingress.Helpers
{
    internal partial class UiBuilder
    {
        /// <summary>
        /// Static readonly, so it is computed once when the type initialises; a later change to
        /// ModuleName is not picked up here.
        /// </summary>
        public static readonly string ComponentPath = $@"/{AppLib.IngressLib.SystemSettings.ModuleName};component/";
        public static System.Data.DataTable gpw1yQEckLg;
        public static System.Data.DataTable JdJ1yVxYL2i;
        internal static readonly string jWQ1yUy6Eym;
        internal static readonly byte[] Uuk1yNUcuRi;

        #region "Get Image"

        /// <summary>
        /// Matching uses reference equality against the shared Brushes instances, so a new
        /// SolidColorBrush with the same colour does not match and falls through to the gray icon.
        /// Null and any unmatched brush both give PokerGray.png.
        /// </summary>
        public static BitmapImage GetBrushIcon(SolidColorBrush a)
        {
            if (a == null)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerGray.png", UriKind.Relative));
            }
            else if (a == Brushes.DarkGray)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerLightGray.png", UriKind.Relative));
            }
            else if (a == Brushes.Violet)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerViolet.png", UriKind.Relative));
            }
            else if (a == Brushes.Aqua)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerAqua.png", UriKind.Relative));
            }
            else if (a == Brushes.Blue)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerBlue.png", UriKind.Relative));
            }
            else if (a == Brushes.LightGreen)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerLightGreen.png", UriKind.Relative));
            }
            else if (a == Brushes.Green)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerGreen.png", UriKind.Relative));
            }
            else if (a == Brushes.Yellow)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerYellow.png", UriKind.Relative));
            }
            else if (a == Brushes.Orange)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerOrange.png", UriKind.Relative));
            }
            else if (a == Brushes.Red)
            {
                return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerRed.png", UriKind.Relative));
            }
            return new BitmapImage(new Uri($@"{ComponentPath}Images/PokerGray.png", UriKind.Relative));
        }

        /// <summary>
        /// The switch is an exact, case-sensitive match on the report key. STRING.SUMMARY_REPORT
        /// and any unknown key, including null, share Check.png.
        /// </summary>
        public static BitmapImage GetReportIcon(string a)
        {
            switch (a)
            {
                case "STRING.EXPORT":
                    {
                        return new BitmapImage(new Uri("STRINGAAAAAA/Images/txt-excel-icon.png", UriKind.Relative));
                    }

                case "STRING.DAILY_REPORT":
                    {
                        return new BitmapImage(new Uri($@"/{AppLib.IngressLib.SystemSettings.ModuleName};component/Images/" + "export.png", UriKind.Relative));
                    }

                case "STRING.SUMMARY_REPORT":
                default:
                    {
                        return new BitmapImage(new Uri($@"/{AppLib.IngressLib.SystemSettings.ModuleName};component/Images/" + "Check.png", UriKind.Relative));
                    }
            }
        }

        /// <summary>
        /// Used for create the custom colour cell inside the combo box control, mean's got the custom color combo box
        /// </summary>
        /// <param name="a">Text value</param>
        /// <param name="b">SolidColorBrush Color</param>
        public static ComboBoxEditItem CreateColorComboItem(string a, SolidColorBrush b, bool c = true)
        {
            // The item's content is a horizontal StackPanel holding a 20x15 black-bordered swatch
            // filled with b, followed by the label. Passing c as false adds the item but disables
            // it.
            var i = new ComboBoxEditItem();
            var sp = new System.Windows.Controls.StackPanel() { Orientation = Orientation.Horizontal };

            var m = new System.Windows.Controls.Border() { Height = 15, Width = 20, Margin = new Thickness(2, 0, 2, 0), Background = b, BorderBrush = Brushes.Black, BorderThickness = new Thickness(1, 1, 1, 1) };
            sp.Children.Add(m);

            // The label goes through PopulateMultilangual first, so a may be a resource key rather
            // than display text.
            var n = new System.Windows.Controls.TextBlock() { Text = AppLib.lib.clsFuncs.PopulateMultilangual(a), Foreground = System.Windows.Media.Brushes.Black, Margin = new Thickness(3, 0, 0, 0) };
            sp.Children.Add(n);

            i.Content = sp;
            i.IsEnabled = c;
            return i;
        }

        /// <summary>
        /// Blank input returns null before parsing. Otherwise the text is turned into an int and
        /// codes 1 to 8 map to fixed brushes, while 0 and every other value return null. For
        /// example, "3" gives Aqua and "9" gives null. The catch also returns null if the
        /// conversion throws.
        /// </summary>
        public static SolidColorBrush GetColorByCode(string a)
        {
            if (string.IsNullOrWhiteSpace(a)) return null;

            try
            {
                switch (clsCommon.ToInt(a))
                {
                    case 0:
                        return null;
                    case 1:
                        return System.Windows.Media.Brushes.LightGray;
                    case 2:
                        return System.Windows.Media.Brushes.Violet;
                    case 3:
                        return System.Windows.Media.Brushes.Aqua;
                    case 4:
                        return System.Windows.Media.Brushes.LightBlue;
                    case 5:
                        return System.Windows.Media.Brushes.LightGreen;
                    case 6:
                        return System.Windows.Media.Brushes.LightYellow;
                    case 7:
                        return System.Windows.Media.Brushes.LightSalmon;
                    case 8:
                        return System.Windows.Media.Brushes.LightCoral;

                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion "Get Image"

        /// <summary>
        /// Returns true only when GetADMSLogin gives at least one row and that first row's
        /// licenseKey, version and enabled columns all hold non-blank text. Only the presence of
        /// text is tested; none of the values are parsed.
        /// </summary>
        public static bool euF1lMNQyIl()
        {
            // The using block disposes the DataTable once the checks finish, including on each
            // early return.
            using (var dt = Function.GetADMSLogin())
            {
                if (dt == null) return false;
                if (dt.Rows.Count <= 0) return false;

                // The DataRow indexer throws if a column is missing, and nothing in this method
                // catches that.
                string skey = dt.Rows[0]["licenseKey"].ToString();
                string sversion = dt.Rows[0]["version"].ToString();
                string senabled = dt.Rows[0]["enabled"].ToString();

                if (string.IsNullOrWhiteSpace(skey)) return false;
                if (string.IsNullOrWhiteSpace(sversion)) return false;
                if (string.IsNullOrWhiteSpace(senabled)) return false;
                return true;
            }
        }

        /// <summary>
        /// Produces "fpUsed/fpAvailable;faceUsed/faceAvailable" from the first row of
        /// GetUserFpFaceCount. It returns an empty string when there are no rows, when any
        /// exception occurs, or when TotalUsers differs from TotalUsersUsingFpFace. For example,
        /// FpUsedTemplate 120, FpAvailableTemplate 1000, FpOvertimerate 50, FaceUsedTemplate 30 and
        /// FaceAvailableTemplate 500 give "120/1050;30/500".
        /// </summary>
        public static string GetTemplateUsage()
        {
            string fpUsedTemplate = string.Empty;
            string fpAvailableTemplate = string.Empty;
            string TransitUsedTemplate = string.Empty;
            string TransitNoLimitTemplate = string.Empty;

            try
            {
                using (var dt = Function.GetUserFpFaceCount())
                {
                    if (dt == null) return string.Empty;
                    if (dt.Rows.Count <= 0) return string.Empty;

                    var row = dt.Rows[0];
                    // Unless every user is counted as using fingerprint or face, nothing is
                    // reported at all.
                    if (clsCommon.ToInt(row["TotalUsers"]) != clsCommon.ToInt(row["TotalUsersUsingFpFace"])) return string.Empty;

                    fpUsedTemplate = clsCommon.ToInt(row["FpUsedTemplate"]).ToString();
                    // The overtime rate is added to the available fingerprint count, so in the
                    // example above 1000 + 50 gives 1050.
                    fpAvailableTemplate = (clsCommon.ToInt(row["FpAvailableTemplate"]) + clsCommon.ToInt(row["FpOvertimerate"])).ToString();
                    TransitUsedTemplate = clsCommon.ToInt(row["FaceUsedTemplate"]).ToString();
                    TransitNoLimitTemplate = clsCommon.ToInt(row["FaceAvailableTemplate"]).ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            // The space inside the first placeholder is ignored by interpolation, so the output
            // has no blank in it.
            return $"{fpUsedTemplate }/{fpAvailableTemplate};{TransitUsedTemplate}/{TransitNoLimitTemplate}";
        }

        #region "Device Info"

        /// <summary>
        /// Builds a 220-wide grid with two equal star columns and fixed 25-pixel rows. Each label
        /// text goes through PopulateMultilangual and is placed in column 0, and the matching
        /// value, prefixed with "- ", goes in column 1.
        /// </summary>
        public static System.Windows.Controls.Grid CreateDeviceInfoTip(string a, string b, string c, string d)
        {
            var mygrid = new System.Windows.Controls.Grid();
            mygrid.Width = 220;

            var myColumnDefinition = new ColumnDefinition();
            var myColumnDefinition2 = new ColumnDefinition();
            myColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
            myColumnDefinition2.Width = new GridLength(1, GridUnitType.Star);
            mygrid.ColumnDefinitions.Add(myColumnDefinition);
            mygrid.ColumnDefinitions.Add(myColumnDefinition2);

            var RowDefinition1 = new RowDefinition();
            var RowDefinition2 = new RowDefinition();
            var RowDefinition3 = new RowDefinition();
            RowDefinition1.Height = new GridLength(25);
            RowDefinition2.Height = new GridLength(25);
            RowDefinition3.Height = new GridLength(25);
            mygrid.RowDefinitions.Add(RowDefinition1);
            mygrid.RowDefinitions.Add(RowDefinition2);
            // The third row, along with its label and value below, is added only when the software
            // type is not IngressLive, so on IngressLive the tip shows just two pairs.
            if (AppLib.IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.IngressLive) mygrid.RowDefinitions.Add(RowDefinition3);

            var tkDevi1 = TreeViewHelpers.ControlInvoker.CreateTipText(AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.toolTip_DI.DeviceVersion1"), 0, 0);
            var tvDevi1 = TreeViewHelpers.ControlInvoker.CreateTipText("- " + a, 0, 1);
            var tkDevi2 = TreeViewHelpers.ControlInvoker.CreateTipText(AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.toolTip_DI.DeviceVersion2"), 1, 0);
            var tvDev2 = TreeViewHelpers.ControlInvoker.CreateTipText("- " + b, 1, 1);
            var tkDevi3 = TreeViewHelpers.ControlInvoker.CreateTipText(AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.toolTip_DI.DeviceUsage"), 3, 0);
            // d equal to "0" selects the FaceSn text and any other value selects Templates;
            // lZw1llNpHQc passes "1", so it shows Templates.
            var tvDev3 = TreeViewHelpers.ControlInvoker.CreateTipText(d == "0" ? "- " + AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.ToolTip_UserInfo.FaceSn") : "- " + AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.ToolTip_UserInfo.Templates"), 3, 1);

            mygrid.Children.Add(tkDevi1);
            mygrid.Children.Add(tkDevi2);
            if (AppLib.IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.IngressLive) mygrid.Children.Add(tkDevi3);

            mygrid.Children.Add(tvDevi1);
            mygrid.Children.Add(tvDev2);
            if (AppLib.IngressLib.SystemSettings.SoftwareType != TypeOfSoftware.IngressLive) mygrid.Children.Add(tvDev3);

            return mygrid;
        }

        #endregion "Device Info"

        #region "TreeView Device"

        /// <summary>
        /// A new list is built on each call, so a caller can change its copy without affecting
        /// other callers. Entries are ARGB hex strings, and several repeat, so an index does not
        /// always map to a different colour. "#808080" has no alpha part, which WPF colour parsing
        /// treats as fully opaque.
        /// </summary>
        public static List<string> GetColorPalette()
        {
            var result = new List<string>
            {
                "#FF7A233F", "#FFFC3B29", "#FFFAA301", "#FF01FE01",
                "#FF005FEF", "#FFADCDEF", "#FFD0FF05", "#FF03FCFF",
                "#FFA001DE", "#FFFC01FC", "#FFFE407C", "#FFC0C0C0",
                "#FFC4A08F", "#FFCCFFCC", "#FFB0E0E6", "#FFCCFFFF",
                "#FFFFFFCC", "#FFFF001E", "#FFFFF419", "#FFFF3F22",
                "#FFFF61B2", "#FFFFD186", "#FFFFFF68", "#FFFFABFF",
                "#FF840231", "#FF8D8B48", "#FF8D8B46", "#FF046C60",
                "#FF2E6F77", "#FF24008E", "#FF8D0046", "#FFA0978E",
                "#FF939189", "#808080", "#FFB0E0E6", "#FFCCFFFF",
                "#FFFFFFCC", "#FFFF001E"
            };

            return result;
        }

        /// <summary>
        /// Appends a Server root node to a without clearing it first, so calling this twice on the
        /// same tree adds a second root. When b has rows, each device group becomes a child of
        /// Server holding its matching devices. Ungrouped devices, meaning idDeviceGroup 0, go
        /// directly under Server, and an ADMS root is added when the ADMS login fields are set.
        /// Each node's Tag is a four-element object array holding an id, a name and two extra
        /// slots. Any exception is logged and the partly built tree is left in place.
        /// </summary>
        public static void FillDeviceTree(TreeView a, System.Data.DataTable b)
        {
            try
            {
                TreeViewItem tvSer;
                tvSer = TreeViewHelpers.ControlInvoker.CreateGroupNode(AppLib.lib.clsFuncs.PopulateMultilangual("STRING.FW_LABEL.devgrp_dvname"), "Server", true, false);
                tvSer.Tag = new object[]
                {
                    0,
                    AppLib.lib.clsFuncs.PopulateMultilangual("Server"),
                    null,
                    ""
                };
                a.Items.Add(tvSer);

                if (b != null && b.Rows.Count > 0)
                {
                    // Groups come from the database rather than from b, so a group with no rows in
                    // b is still visited.
                    using (var dtyG = Function.GetAllDeviceGroup())
                    {
                        foreach (DataRow drGrp in dtyG.Rows)
                        {
                            var tvGrp = new TreeViewItem();
                            tvGrp.Header =
                                TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl("Images/DeviceGroup.png", drGrp["DeviceGroup"].ToString(), true, true);
                            tvGrp.Tag = new object[]
                            {
                                drGrp["idDeviceGroup"],
                                drGrp["DeviceGroup"],
                                "",
                                ""
                            };

                            // The filter is built by concatenating strings, so group id 5 becomes
                            // "idDeviceGroup=5"; this relies on the id being numeric.
                            var rSSSGrp = b.Select("idDeviceGroup=" + drGrp["idDeviceGroup"].ToString() + "");
                            // A group node is attached under Server only if it has devices, but
                            // SetNodeCount below still runs on detached, empty group nodes.
                            if (rSSSGrp.Length != 0)
                            {
                                tvSer.Items.Add(tvGrp);
                                for (int i = 0, loopTo = rSSSGrp.Length - 1; i <= loopTo; i++)
                                {
                                    TreeViewHelpers.ControlInvoker.AddDeviceNode(tvGrp, rSSSGrp[i]);
                                }
                                tvGrp.IsExpanded = true;
                            }

                            TreeViewHelpers.ControlInvoker.SetNodeCount(tvGrp, tvGrp.Items.Count, "0");        // GROUP SERVER
                        }
                    }

                    // Devices with group id 0 are placed under Server itself, after all the group
                    // nodes.
                    System.Data.DataRow[] rss1 = b.Select("idDeviceGroup=0");
                    foreach (System.Data.DataRow r1 in rss1)
                    {
                        TreeViewHelpers.ControlInvoker.AddDeviceNode(tvSer, r1);
                    }

                    System.Data.DataRow[] rsss1 = b.Select("idDeviceGroup=0");
                    // The Server count covers only the ungrouped devices selected on the line
                    // above, not the devices inside group nodes.
                    TreeViewHelpers.ControlInvoker.SetNodeCount(tvSer, rsss1.Length, "Server");           // SERVER

                    // ADMS
                    if (Ingress.MainWindow.gAdmsDomainUrl != string.Empty && Ingress.MainWindow.gAdmsUsername != string.Empty && Ingress.MainWindow.gAdmsPassword != string.Empty)
                    {
                        var tvADMS = TreeViewHelpers.ControlInvoker.CreateGroupNode("STRING.FW_LABEL.Dev_ADMS_Group", "ADMS", true, false);
                        tvADMS.Tag = new object[]
                        {
                            0,
                            "STRING.FW_LABEL.Dev_ADMS_Group",
                            null,
                            ""
                        };
                        a.Items.Add(tvADMS);

                        // Rows are chosen by ConnectWay across all groups. The group selections
                        // above do not filter on ConnectWay, so these rows are also passed to
                        // AddDeviceNode there.
                        System.Data.DataRow[] rsss2 = b.Select("ConnectWay='ADMS'");
                        TreeViewHelpers.ControlInvoker.SetNodeCount(tvADMS, rsss2.Length, "ADMS");           // ADMS

                        foreach (DataRow r2 in rsss2)
                        {
                            TreeViewHelpers.ControlInvoker.AddAdmsDeviceNode(tvADMS, r2);
                        }
                        tvADMS.IsExpanded = true;
                    }
                }

                // Say it is Expand
                tvSer.IsExpanded = true;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Ingress.cs", "JUh1ygSxTv3", ex.ToString());
            }
        }

        #endregion "TreeView Device"

        #region "Device Live Info DB"

        /// <summary>
        /// Reads the first GetADMSLogin row and builds one DeviceInfo entry with id 0 and no IP
        /// address. softwareTypes is split on ';', so "X;Y" gives version "X" and expiredAt "Y",
        /// while text without ';' leaves expiredAt empty. The result is null when the table is
        /// missing or empty, when key, expiry and version are all blank, or when an exception is
        /// logged.
        /// </summary>
        public static AppLib.model.DeviceInfo lZw1llNpHQc()
        {
            AppLib.model.DeviceInfo result = null;
            try
            {
                string licenceKey = string.Empty;
                string version = string.Empty;
                string expiredAt = string.Empty;

                using (var dt = Function.GetADMSLogin())
                {
                    if (dt == null) return null;
                    if (dt.Rows.Count == 0) return null;

                    var vst = dt.Rows[0]["softwareTypes"].ToString();
                    // Split always returns at least one element, so vstA[0] is safe even when
                    // softwareTypes is empty.
                    var vstA = vst.Split(new[] { ";" }, StringSplitOptions.None);

                    // A DBNull value is not replaced by ??, but DBNull.ToString() returns an empty
                    // string, so the result is still empty text.
                    licenceKey = (dt.Rows[0]["licensekey"] ?? string.Empty).ToString().Trim();
                    version = (vstA[0] ?? string.Empty).ToString().Trim();
                    expiredAt = vstA.Length > 1 ? (vstA[1] ?? string.Empty).ToString().Trim() : string.Empty;
                }

                if (string.IsNullOrWhiteSpace(licenceKey) && string.IsNullOrWhiteSpace(expiredAt) && string.IsNullOrWhiteSpace(version)) return null;

                result = new AppLib.model.DeviceInfo
                {
                    IdDevice = 0,
                    IPaddress = null,
                    DeviceName = "Ingress Live",
                    ImagePath = "/Images/" + "ingress_live.png",
                    ImagePath2 = "/Images/" + "ingress_live.png",
                    ToolTipText = CreateDeviceInfoTip(licenceKey, expiredAt, version, "1"),
                    isBold = System.Windows.FontWeights.Bold
                };
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Ingress.cs", "wEW1oi3cSgU", ex.ToString());
            }

            return result;
        }

        #endregion "Device Live Info DB"

        #region "Style"

        /// <summary>
        /// The binding reads the Value property of the element it is applied to, via
        /// RelativeSource.Self. A true argument attaches CboNullButtonPlacementConverter and false
        /// attaches CboRemoveNullButtonPlacementConverter, with a new converter instance on each
        /// call.
        /// </summary>
        public static System.Windows.Data.Binding CreateNullButtonBinding(bool a)
        {
            var result = new System.Windows.Data.Binding("Value");
            result.RelativeSource = System.Windows.Data.RelativeSource.Self;
            if (!a) result.Converter = new CboRemoveNullButtonPlacementConverter();
            else result.Converter = new CboNullButtonPlacementConverter();
            return result;
        }

        #endregion "Style"
    }
}
