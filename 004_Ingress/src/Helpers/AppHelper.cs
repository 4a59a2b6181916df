/*
 * Static helpers for a WPF window built on DevExpress controls. They refresh tree nodes, set date
 * masks and styled text in TextBlocks, build DataTemplates in code, lighten or darken colours,
 * initialise the window and application info, write or read small files under the common
 * application data folder, and read settings from the connection string and app config. They share
 * state through SystemSettings and clsConst. InitializeApplicationInfo fills
 * clsConst.Application_Name, which ReadLicense later uses to build its path, so it should run
 * first. Display text and paths come from StringTable.Get lookups. Many methods catch all
 * exceptions and return a fallback value or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using AppLib;
using AppLib.core;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using FarsiLibrary.FX.Utils;
using AppLib.IngressLib;

namespace Ingress.Helpers
{
    internal partial class AppHelper
    {
        /// <summary>
        /// Walks the whole subtree depth-first and updates every node whose Tag id equals ObjectID.
        /// It does not stop at the first match, so duplicate ids are all refreshed. Every item must
        /// be a TreeViewItem whose Tag is an object[] with at least five entries: [0] is the id,
        /// [1] is the header source and [4] is the icon value. Any other shape throws, and nothing
        /// here catches it.
        /// </summary>
        public static void RefreshTreeNode(TreeViewItem _treeNode, string ObjectID, string nodeName)
        {            
            foreach (TreeViewItem _NewNode in _treeNode.Items)
            {
                if (((object[])_NewNode.Tag)[0].ToString() == ObjectID)
                {
                    TreeViewItem findNode = _NewNode;

                    // An empty nodeName selects the header overload without a name. A null
                    // nodeName is not equal to string.Empty, so it takes the first branch.
                    if (nodeName != string.Empty)
                        findNode.Header = PopulateNodeHeader(((object[])_NewNode.Tag)[1].ToString(), StringTable.Get(1201490), nodeName, false, false);
                    else
                        findNode.Header = PopulateNodeHeader(((object[])_NewNode.Tag)[1].ToString(), StringTable.Get(1201614), false, false);

                    SetNodeIcon(findNode, clsCommon.ToInt(((object[])_NewNode.Tag)[4]), StringTable.Get(1201738));
                }
                // The recursion runs for every child, matched or not, so matches nested under
                // other matches are also found.
                RefreshTreeNode(_NewNode, ObjectID, nodeName);
            }
        }
        /// <summary>
        /// Returns the same item it was given, so the call can be used inline when building a list
        /// of combo items.
        /// </summary>
        public static ComboBoxEditItem SetItemEnabled(ComboBoxEditItem cmboItem, bool disableOrEnable)
        {
            cmboItem.IsEnabled = disableOrEnable;
            return cmboItem;
        }
        /// <summary>
        /// Both branches use the same mask type. Only the display, mask and text formats change,
        /// chosen by the 24-hour or 12-hour setting, so the shown text matches the mask the editor
        /// expects.
        /// </summary>
        public static void SetDateTimeMask(TextEdit textEdit, DateTime dtValue)
        {
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
            {
                textEdit.MaskType = MaskType.DateTimeAdvancingCaret;
                textEdit.DisplayFormatString = StringTable.Get(1201748);
                textEdit.Mask = StringTable.Get(1201768);
                textEdit.Text = dtValue.ToString(StringTable.Get(1201788));
            }
            else
            {
                textEdit.MaskType = MaskType.DateTimeAdvancingCaret;
                textEdit.DisplayFormatString = StringTable.Get(1201808);
                textEdit.Mask = StringTable.Get(1201822);
                textEdit.Text = dtValue.ToString(StringTable.Get(1201836));
            }
        }
        /// <summary>
        /// Uses the same 24-hour or 12-hour switch as SetDateTimeMask, with its own pair of format
        /// strings.
        /// </summary>
        public static string GetDateString(DateTime dtValue)
        {
            if (SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24)
                return dtValue.ToString(StringTable.Get(1201850));
            else
                return dtValue.ToString(StringTable.Get(1201870));
        }
        /// <summary>
        /// Applies wrapping, centring and the colour to the block but does not assign the text; the
        /// text is returned unchanged for the caller to assign.
        /// </summary>
        public static string FormatText(TextBlock textBlock, string text, System.Windows.Media.Color color)
        {            
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.Foreground = new SolidColorBrush(color);
            return text;
        }
        public static void SetCaptionText(TextBlock textBlock, string text, string desc)
        {            
            // Existing inlines are cleared first, so repeated calls replace the caption rather
            // than append to it.
            textBlock.Inlines.Clear();
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.TextAlignment = TextAlignment.Center;
            // The bold title run carries a separator suffix, and the italic description follows it
            // on the same line.
            textBlock.Inlines.Add(new Run(text + StringTable.Get(1201884)) { FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run(desc) { FontStyle = FontStyles.Italic });
        }
        public static string SetUnderlinedText(TextBlock textBlock, string text)
        {            
            textBlock.Inlines.Clear();
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.Inlines.Add(new Run(text) { TextDecorations = TextDecorations.Underline });
            return text;
        }

        /// <summary>
        /// Rebuilds the block from scratch: a bold header with the italic version and date, then an
        /// underlined section of new items, then one of fixed bugs. Empty lists leave only the
        /// headings. Each list entry is split on tab characters; the first segment goes on the
        /// entry line and each later segment goes on its own line after a prefix. For example,
        /// "A\tB" gives A, a break, the prefix, then B.
        /// </summary>
        public static void ShowReleaseNotes(TextBlock textBlock, string version, string releaseDate, List<string> newReleases, List<string> bugsFixeds)
        {            
            textBlock.Inlines.Clear();
            textBlock.Inlines.Add(new Run(clsFuncs.PopulateMultilangual(StringTable.Get(1201896))+ StringTable.Get(1201916)) { FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run(version) { FontStyle = FontStyles.Italic, FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run(StringTable.Get(1201926)) { FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run(releaseDate) { FontStyle = FontStyles.Italic, FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new Run(StringTable.Get(1201934)) { FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new Run(clsFuncs.PopulateMultilangual(StringTable.Get(1201942))) { TextDecorations = TextDecorations.Underline, FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new LineBreak());
            for (int i = 0; i < newReleases.Count; i++)
            {
                textBlock.Inlines.Add(new Run(StringTable.Get(1201964)));
                // Entries 1 to 9 (i from 0 to 8) and entries 10 onward use different continuation
                // prefixes; the splitting and layout are otherwise identical.
                if (i + 1 < 10)
                {
                    string[] newReleaseDesc = newReleases[i].Split('\t');
                    for (int y = 0; y < newReleaseDesc.Length; y++)
                    {
                        if (y == 0)
                            textBlock.Inlines.Add(newReleaseDesc[0]);
                        else
                        {
                            textBlock.Inlines.Add(new LineBreak());
                            textBlock.Inlines.Add(StringTable.Get(1201970));
                            textBlock.Inlines.Add(newReleaseDesc[y]);
                        }
                    }
                }
                else
                {
                    string[] newReleaseDesc = newReleases[i].Split('\t');
                    for (int y = 0; y < newReleaseDesc.Length; y++)
                    {
                        if (y == 0)
                            textBlock.Inlines.Add(newReleaseDesc[0]);
                        else
                        {
                            textBlock.Inlines.Add(new LineBreak());
                            textBlock.Inlines.Add(StringTable.Get(1201984));
                            textBlock.Inlines.Add(newReleaseDesc[y]);
                        }
                    }
                }                
                // Ends each entry with a line break so the next entry's leading run starts on a
                // new line.
                textBlock.Inlines.Add(new LineBreak());
            }
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new Run(clsFuncs.PopulateMultilangual(StringTable.Get(1202002))) { TextDecorations = TextDecorations.Underline, FontWeight = FontWeights.Bold });
            textBlock.Inlines.Add(new LineBreak());
            textBlock.Inlines.Add(new LineBreak());
            // Same per-entry layout as the new-items loop, with its own leading and continuation
            // strings and the same split at the tenth entry.
            for (int i = 0; i < bugsFixeds.Count; i++)
            {
                textBlock.Inlines.Add(new Run(StringTable.Get(1202026)));
                if (i + 1 < 10)
                {
                    string[] bugsFixedDesc = bugsFixeds[i].Split('\t');
                    for (int y = 0; y < bugsFixedDesc.Length; y++)
                    {
                        if (y == 0)
                            textBlock.Inlines.Add(bugsFixedDesc[0]);
                        else
                        {
                            textBlock.Inlines.Add(new LineBreak());
                            textBlock.Inlines.Add(StringTable.Get(1202032));
                            textBlock.Inlines.Add(bugsFixedDesc[y]);
                        }
                    }
                }
                else
                {
                    string[] bugsFixedDesc = bugsFixeds[i].Split('\t');
                    for (int y = 0; y < bugsFixedDesc.Length; y++)
                    {
                        if (y == 0)
                            textBlock.Inlines.Add(bugsFixedDesc[0]);
                        else
                        {
                            textBlock.Inlines.Add(new LineBreak());
                            textBlock.Inlines.Add(StringTable.Get(1202046));
                            textBlock.Inlines.Add(bugsFixedDesc[y]);
                        }
                    }
                }                
                textBlock.Inlines.Add(new LineBreak());
            }
        }

        /// <summary>
        /// Every child is cast to TextBlock, so a grid holding any other element type throws. When
        /// several blocks share the cell, the last one in child order is returned; when none match,
        /// the result is null.
        /// </summary>
        private static TextBlock GetTextBlockAt(Grid g, int row, int column)
        {
            TextBlock txtbk = null;
            foreach (TextBlock t in g.Children)
            {
                if(Grid.GetRow(t)== row && Grid.GetColumn(t)==column)
                    txtbk = t;
            }
            return txtbk;
        }
        /// <summary>
        /// Values set on the factory are fixed when the template is built, so every CheckEdit
        /// created from it starts with the same IsChecked value and content.
        /// </summary>
        public static DataTemplate CreateCheckItemTemplate(bool checkMe, CustomColumnDisplayTextEventHandler checkMeText)
        {
            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.DataType = typeof(CheckEdit);
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(CheckEdit));
            factory.Name = StringTable.Get(1202064);
            factory.SetValue(CheckEdit.IsCheckedProperty, checkMe);
            factory.SetValue(CheckEdit.ContentProperty, new CustomColumnDisplayTextEventHandler(checkMeText));
            dataTemplate.VisualTree = factory;
            return dataTemplate;
        }
        /// <summary>
        /// Moves each channel a fraction of the way toward 255, in ninths. (255 - channel) / 9 is
        /// integer division before the multiply. For example, R=100 gives 155/9=17, and a factor of
        /// 9 gives 100+153=253. Channels already at 255 stay at 255, and alpha is kept. A factor
        /// much above 9 can push a channel past 255, and Convert.ToByte then throws
        /// OverflowException. The return value is the brush's colour string.
        /// </summary>
        public static string LightenColor(string hexColorString, float valueWhiteParceler ) ////(0-9)
        {
            int allD = 9;

            Color cl = (Color)ColorConverter.ConvertFromString(hexColorString);


            byte newR = 0;
            byte newG = 0;
            byte newB = 0;

            if (cl.R != 255)
            {
                // Convert.ToByte rounds the double to the nearest integer rather than truncating
                // it.
                double temp1 = cl.R +((255 - cl.R) / allD)*valueWhiteParceler;
                newR = Convert.ToByte(temp1);
            }
            else
                newR = 255;

            if (cl.G != 255)
            {
                double temp2 = cl.G + ((255 - cl.G) / allD) * valueWhiteParceler;
                newG =Convert.ToByte( temp2);
            }
            else
                newG = 255;

            if (cl.B != 255)
            {
                double temp3 = cl.B + ((255 - cl.B) / allD) * valueWhiteParceler;
                newB = Convert.ToByte(temp3);
            }
            else
                newB = 255;

            SolidColorBrush black = new SolidColorBrush(
     Color.FromArgb(cl.A, newR, newG, newB));
            return black.ToString();


        }

        /// <summary>
        /// Removes ninths of each channel toward 0, again with integer division first. For example,
        /// R=200 gives 200/9=22, and a factor of 3 gives 200-66=134. A factor above 9 can make a
        /// channel negative, which Convert.ToByte rejects with OverflowException. Alpha is kept.
        /// </summary>
        public static string DarkenColor(string hexColorString, float valueBlackParceler)
        {
            Color cl = (Color)ColorConverter.ConvertFromString(hexColorString);
            int allD = 9;
            double temp1 = cl.R - (valueBlackParceler * (cl.R / allD));
            byte newR = Convert.ToByte(temp1);
            double temp2 = cl.G - (valueBlackParceler * (cl.G / allD));
            byte newG = Convert.ToByte(temp2);
            double temp3 = cl.B - (valueBlackParceler * (cl.B / allD));
            byte newB = Convert.ToByte(temp3);

            SolidColorBrush black = new SolidColorBrush(
     Color.FromArgb(cl.A, newR, newG, newB));
            return black.ToString();
        }

        /// <summary>
        /// Takes the name and version of the executing assembly. The name is used as both the
        /// application name and the database name. The full, short and display version strings are
        /// built from the version parts.
        /// </summary>
        public static void InitializeApplicationInfo()
        {
            try
            {
                System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string appName = _assembly.GetName().Name;
                Version version = _assembly.GetName().Version;

                clsConst.Application_Name = appName;
                clsConst.Application_DBName =appName;
                clsConst.Application_FullVersion = StringTable.Get(1202096) + version.ToString();
                clsConst.Application_Version = StringTable.Get(1202102) + version.Major.ToString() + StringTable.Get(1202108) + version.Minor.ToString();
                clsConst.Application_Version_Display = StringTable.Get(1202114) + version.Major.ToString() + StringTable.Get(1202120) + version.Minor.ToString() + StringTable.Get(1202126) + version.Build.ToString();
                // Needs Application_Version_Display to be set first, since the software name is
                // composed from it.
                SystemSettings.SoftwareName = clsConst.Application_Name +StringTable.Get(1202132) + clsConst.Application_Version_Display;
                SystemSettings.AppVersion = version.ToString();
                SystemSettings.IsTAFeatureOnly = false;
                SystemSettings.SoftwareType = TypeOfSoftware.None;
            }
            catch { }
        }

        public static void ApplyTheme(DependencyObject depObj)
        {
            ApplyThemeName(depObj, SystemSettings.ThemeName);
        }

        /// <summary>
        /// The flow direction is applied only if setting the theme does not throw, because both
        /// calls share one try block.
        /// </summary>
        public static void ApplyThemeName(DependencyObject depObj,string themeName)
        {
            try
            {
                ThemeManager.SetThemeName(depObj, SystemSettings.ThemeName);
                ApplyFlowDirection(depObj);
            }
            catch{}
        }

        /// <summary>
        /// Decodes an icon resource and uses its first frame. On any failure the window keeps its
        /// existing icon.
        /// </summary>
        public static void SetWindowIcon(DXWindow dxWindow)
        {
            try
            {
                System.Windows.Media.Imaging.IconBitmapDecoder ibd = new System.Windows.Media.Imaging.IconBitmapDecoder(new Uri(StringTable.Get(1202138), System.UriKind.RelativeOrAbsolute), System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
                dxWindow.Icon = ibd.Frames[0];
            }
            catch {}
        }

        /// <summary>
        /// The icon is set first, then the theme and flow direction.
        /// </summary>
        public static void InitializeWindow(DXWindow dxWindow)
        {
            SetWindowIcon(dxWindow);            
            ApplyTheme(dxWindow);
        }

        /// <summary>
        /// Sets the attached FlowDirection on the object, so child elements that inherit it follow
        /// the current language's reading direction.
        /// </summary>
        public static void ApplyFlowDirection(DependencyObject d)
        {
            try
            {
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    FrameworkElement.SetFlowDirection(d, System.Windows.FlowDirection.RightToLeft);
                }
                else
                {
                    FrameworkElement.SetFlowDirection(d, System.Windows.FlowDirection.LeftToRight);
                }
            }
            catch {}
        }

        /// <summary>
        /// Opens the file for read with FileShare.ReadWrite, so WriteActivityFile can still open it
        /// for writing while this handle is held. When the file is missing, its directory is
        /// created first. Errors are swallowed.
        /// </summary>
        public static void ResetActivity()
        {
            try
            {
                string _path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + StringTable.Get(1202216);
                if (File.Exists(_path))
                {
                    using (FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        WriteActivityFile(_path);
                    }
                }
                else
                {
                    FileInfo fi = new FileInfo(_path);
                    fi.Directory.Create();
                    WriteActivityFile(_path);
                }
            }
            catch { }
        }

        /// <summary>
        /// StreamWriter on a path creates or truncates the file, so each call replaces the contents
        /// with two lines: the assembly version and the startup path.
        /// </summary>
        protected static void WriteActivityFile(string _path) {
            using (StreamWriter sw = new StreamWriter(_path))
            {
                StringBuilder stb = new StringBuilder();
                stb.AppendLine(StringTable.Get(1202258) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                stb.Append(StringTable.Get(1202278) + System.Windows.Forms.Application.StartupPath);
                sw.WriteLine(stb.ToString());
                sw.Close();
            }
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here, and the text must name a member of both calendar
        /// enums. Nothing catches a failed parse, and if only the second parse fails, CultureHelper
        /// has already been updated.
        /// </summary>
        public static void SetCalendarType(string calendarType)
        {
            CultureHelper.CalendarType = (FarsiLibrary.FX.Utils.CalendarType)System.Enum.Parse(typeof(FarsiLibrary.FX.Utils.CalendarType), calendarType);
            SystemSettings.Calendar = (AppLib.CalendarType)System.Enum.Parse(typeof(AppLib.CalendarType), calendarType);
        }

        /// <summary>
        /// Never returns null: on failure it returns an empty BitmapImage.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage LoadBitmapApp()
        {
            try
            {
                return new System.Windows.Media.Imaging.BitmapImage(new Uri(StringTable.Get(1202292)));
            }
            catch
            {
                return new System.Windows.Media.Imaging.BitmapImage();
            }

        }

        /// <summary>
        /// Encodes the WPF bitmap to PNG in memory, reloads it as a System.Drawing.Bitmap and
        /// returns a 32x32 copy. Any exception returns null.
        /// </summary>
        public static System.Drawing.Image LoadAppIcon()
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage logo = LoadBitmapApp();
                if (logo == null)
                    return null;

                System.Windows.Media.Imaging.PngBitmapEncoder encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(logo));
                MemoryStream ms = new MemoryStream();
                encoder.Save(ms);
                ms.Flush();
                System.Drawing.Bitmap ss = new System.Drawing.Bitmap(ms);

                return new System.Drawing.Bitmap(ss,32,32);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a horizontal StackPanel of three centred TextBlocks: a prefix with name1, a
        /// separator, and name2 with a suffix. The texts are fixed when the template is built.
        /// </summary>
        public static DataTemplate CreateDetailIndicatorTemplate(string name1, string name2)
        {
            DataTemplate DetailIndicatorTemplate = new DataTemplate();
            DetailIndicatorTemplate.DataType = typeof(StackPanel);

            FrameworkElementFactory elementLB = new FrameworkElementFactory(typeof(TextBlock));
            elementLB.SetValue(TextBlock.TextProperty, StringTable.Get(1202386) + name1);
            elementLB.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            elementLB.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);

            FrameworkElementFactory elementHyphon = new FrameworkElementFactory(typeof(TextBlock));
            elementHyphon.SetValue(TextBlock.TextProperty, StringTable.Get(1202394));
            elementHyphon.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            elementHyphon.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);

            FrameworkElementFactory elementRB = new FrameworkElementFactory(typeof(TextBlock));
            elementRB.SetValue(TextBlock.TextProperty, name2+ StringTable.Get(1202404));
            elementRB.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            elementRB.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);



            FrameworkElementFactory elementStackPanel = new FrameworkElementFactory(typeof(StackPanel));
            elementStackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);            
            elementStackPanel.AppendChild(elementLB);
            elementStackPanel.AppendChild(elementHyphon);
            elementStackPanel.AppendChild(elementRB);
            DetailIndicatorTemplate.VisualTree = elementStackPanel;
            return DetailIndicatorTemplate;
        }

        /// <summary>
        /// Returns the first part of the connection details. Any exception, including an empty
        /// parts array, returns the fallback string from the table.
        /// </summary>
        public static string GetDatabaseServerName()
        {
            try
            {
                string[] strConLst = GetDatabaseConnectionParts();
                return strConLst[0];
            }
            catch (Exception ex)
            {
                return (StringTable.Get(1202412));
            }

        }

        /// <summary>
        /// For MsSql, this reads the Database or Initial Catalog key, and falls back to the text
        /// after the first '=' with trailing semicolons trimmed when neither key is present. Any
        /// other database type returns an empty string.
        /// </summary>
        public static string GetDatabaseName()
        {
            try
            {
                string strName = string.Empty;
                switch (SystemSettings.Database)
                {
                    case DatabaseType.MySQL:
                        // For MySQL, the first element of the split details is taken as the
                        // database name.
                        string[] strMysqlParts = DatabaseManagement.MYSQL_SplitConnectionStringDetails(SystemSettings.ConnectionString);
                        strName = strMysqlParts[0];
                        break;
                    case DatabaseType.MSSQLServer:
                        // Fallback value. "Server=x;Database=Pay;" splits to ["Server",
                        // "x;Database", "Pay;"], so it is "x;Database" until the key loop below
                        // replaces it with "Pay". A string with no '=' throws here and goes to the
                        // catch.
                        string[] strMssqlParts = SystemSettings.ConnectionString.Split('=');
                        strName = strMssqlParts[1].TrimEnd(';');
                        foreach (string part in SystemSettings.ConnectionString.Split(';'))
                        {
                            // A count of 2 keeps any '=' inside the value. When both keys appear,
                            // the later one in the string wins.
                            string[] kv = part.Split(new[] { '=' }, 2);
                            if (kv.Length == 2 && (kv[0].Trim().Equals("Initial Catalog", StringComparison.OrdinalIgnoreCase) || kv[0].Trim().Equals("Database", StringComparison.OrdinalIgnoreCase)))
                                strName = kv[1].Trim();
                        }
                        break;
                }
                return strName;
            }
            catch (Exception ex)
            {
                return (StringTable.Get(1202434));
            }

        }

        /// <summary>
        /// Returns the enum member name of the configured database type.
        /// </summary>
        public static string GetDatabaseType()
        {
            try
            {
                DatabaseType dType = SystemSettings.Database;
                return dType.ToString();
            }
            catch (Exception ex)
            {
                return (StringTable.Get(1202456));
            }
        }

        /// <summary>
        /// Nothing is caught here: a null selected node or an index outside its Tag array throws to
        /// the caller.
        /// </summary>
        public static string GetMainWindowTag(int placeIndex) {
            return ((object[])Ingress.MainWindow.selectedNode.Tag)[placeIndex].ToString();
        }

        /// <summary>
        /// The path is built from Application_Name twice, so InitializeApplicationInfo must run
        /// first. One table string is removed from the file text before it is returned. A missing
        /// file or any error gives string.Empty.
        /// </summary>
        public static string ReadLicense()
        {
            try
            {
                string _path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + StringTable.Get(1202466) + clsConst.Application_Name + StringTable.Get(1202472) + clsConst.Application_Name + StringTable.Get(1202478);
                if (File.Exists(_path))
                {
                    using (FileStream fs = new FileStream(_path,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))
                    {
                        using (StreamReader stm = new StreamReader(fs))
                        {
                            return stm.ReadToEnd().Replace(StringTable.Get(1202490), "");                            
                        }
                    }
                }
            }
            catch { }                
            return string.Empty;
        }

        public static bool IsPayFrequencyByMonth()
        {
            try
            {
                // A missing key makes AppSettings return null, and the ToString call then throws,
                // which the catch turns into false. The match ignores case.
                string configValue = ConfigurationManager.AppSettings[StringTable.Get(1202498)].ToString();
                return configValue.Equals(StringTable.Get(1202526), StringComparison.InvariantCultureIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Falls back to 60000 when the key is missing or any exception is thrown during the read.
        /// </summary>
        public static int GetIntervalOfNotification()
        {
            try
            {
                return clsCommon.ToInt(ConfigurationManager.AppSettings[StringTable.Get(1202538)].ToString());
            }
            catch
            {
                return 60000;
            }
        }
    }
}
