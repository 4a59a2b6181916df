/*
 * Static WPF and DevExpress helpers on the partial UiBuilder. They build centered text blocks and
 * image-plus-label combo items, map alarm theme strings to brushes, and set a time editor's mask
 * from the 12/24-hour setting. They also fill the multi-camera layout combo, reset event
 * indicators on tree nodes, and decode a user's base64 bio photo. Three parts must list the layout
 * names in the same order: the items added by PopulateMultiCameraCombo, GetMultiCameraIndex and
 * GetMultiCameraLayoutName. FillMultiCameraCombo turns a saved layout name into an index and hands
 * it to the populate step, which selects that item. Brush lookup and photo loading swallow their
 * exceptions and return null.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Editors;

namespace Ingress.Helpers
{
    internal partial class UiBuilder
    {
        /// <summary>
        /// Builds a TextBlock that is centered both as an element in its container and as text
        /// inside itself. It wraps long text onto further lines instead of clipping, and IsBold
        /// chooses between Bold and Normal weight.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TextBlock CreateCenteredTextBlock(string text, double fontsize, bool IsBold)
        {
            TextBlock _textBlock = new TextBlock();
            _textBlock.Text = text;
            _textBlock.FontSize = fontsize;
            _textBlock.FontWeight = (IsBold) ? FontWeights.Bold : FontWeights.Normal;
            _textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            _textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            _textBlock.TextAlignment = System.Windows.TextAlignment.Center;
            _textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
            return _textBlock;
        }

        /// <summary>
        /// Expects a theme of the form "first-second" and passes the parts to the priority lookup
        /// in swapped order. Null or empty input, an unknown priority and any failure all give
        /// null, so callers must handle a missing brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SolidColorBrush GetAlarmPriorityBrush(string theme)
        {
            if (string.IsNullOrEmpty(theme))
                return null;
            try
            {
                // For "A-B", sarr[1] is "B" and goes in as the first argument, with "A" second. A
                // theme with no dash makes sarr[1] throw, which the catch turns into null. Parts
                // after the second dash are ignored.
                var sarr = theme.Split('-');
                var sAlarmPriority = AppLib.lib.clsFuncs.GetSystemAlarmPriorityColorByEventTypeAndFlag(sarr[1], sarr[0]);

                // Only priorities 1 to 9 get a colour, running from LightGray at 1 to Red at 9.
                // Priority 0 and every other number fall through to null.
                switch (AppLib.lib.clsCommon.ToInt(sAlarmPriority))
                {
                    case 0:
                        return null;
                    case 1:
                        return Brushes.LightGray;
                    case 2:
                        return Brushes.Violet;
                    case 3:
                        return Brushes.SkyBlue;
                    case 4:
                        return Brushes.Blue;
                    case 5:
                        return Brushes.LightGreen;
                    case 6:
                        return Brushes.Green;
                    case 7:
                        return Brushes.Yellow;
                    case 8:
                        return Brushes.Orange;
                    case 9:
                        return Brushes.Red;
                    default:
                        return null;
                }
            }
            catch
            {
                // Any exception from splitting, the lookup or the integer conversion yields null
                // here rather than reaching the caller.
                return null;
            }
        }

        /// <summary>
        /// Hour24 gives a 24-hour mask and display. Every other TimeFormat value falls to the
        /// 12-hour branch with an AM/PM designator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTimeEditFormat(TextEdit timeText, DateTime dateText)
        {
            // Convert the date and time to text using AM or PM depending
            if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour24)
            {
                timeText.MaskType = MaskType.DateTimeAdvancingCaret;
                timeText.DisplayFormatString = @"HH:mm";
                timeText.Mask = @"90:00";
                // Text is assigned last, after the mask type, display format and mask for this
                // format are set. For 14:05 this gives "14:05".
                timeText.Text = dateText.ToString(@"HH:mm");
            }
            else
            {
                timeText.MaskType = MaskType.DateTimeAdvancingCaret;
                timeText.DisplayFormatString = @"hh:mm tt";
                timeText.Mask = @"90:00 >LL";
                // The tt designator comes from the current culture, so 14:05 shows as "02:05 PM"
                // under an English culture.
                timeText.Text = dateText.ToString(@"hh:mm tt");
            }
        }

        /// <summary>
        /// The item's Tag is a one-element object array holding value, so callers read the key from
        /// element 0. RelativeOrAbsolute lets paths such as "./Images/..." from
        /// PopulateMultiCameraCombo be used as the image source.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ComboBoxEditItem CreateImageComboItem(string value, string labelText, string imageurl)
        {
            ComboBoxEditItem _item = new ComboBoxEditItem();
            _item.Tag = new object[] { value };

            var sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            var image = new Image();
            image.Source = new BitmapImage(new Uri(imageurl, UriKind.RelativeOrAbsolute));
            image.Width = 16;
            image.Height = 16;
            // The 16x16 icon gets 5 units of left margin and 10 on the right, which separates it
            // from the label placed after it in the horizontal panel.
            image.Margin = new Thickness(5, 0, 10, 0);
            var text = new TextBlock();
            text.Text = labelText;
            text.Foreground = Brushes.Black;
            sp.Children.Add(image);
            sp.Children.Add(text);

            _item.Content = sp;
            return _item;
        }

        /// <summary>
        /// Same layout as CreateImageComboItem but with no Tag. The Uri is built without a UriKind,
        /// so imageurl must be an absolute URI; a relative path throws UriFormatException, and
        /// nothing here catches it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ComboBoxEditItem CreateLabeledImageComboItem(string labelText, string imageurl)
        {
            ComboBoxEditItem _item = new ComboBoxEditItem();

            var sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            var image = new Image();
            image.Source = new BitmapImage(new Uri(imageurl));
            image.Width = 16;
            image.Height = 16;
            image.Margin = new Thickness(5, 0, 10, 0);
            var text = new TextBlock();
            text.Text = labelText;
            text.Foreground = Brushes.Black;
            sp.Children.Add(image);
            sp.Children.Add(text);

            _item.Content = sp;
            return _item;
        }

        /// <summary>
        /// An unrecognised or null layout name maps to index 3, which selects "MultiCamera-10".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FillMultiCameraCombo(ref ComboBoxEdit cbMultiCamera, string _comboitem)
        {
            PopulateMultiCameraCombo(ref cbMultiCamera, _comboitem, GetMultiCameraIndex(_comboitem));
        }

        /// <summary>
        /// Rebuilds the combo with 19 layout items, whose positions 0 to 18 must match
        /// GetMultiCameraIndex and GetMultiCameraLayoutName. Labels come from PopulateMultilangual
        /// using _comboitem and each layout key. icomboitem must lie within 0 to 18, or the indexer
        /// throws after the list has already been rebuilt.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PopulateMultiCameraCombo(ref ComboBoxEdit cbMultiCamera, string _comboitem, int icomboitem)
        {
            var items = cbMultiCamera.Items;
            // Clearing first keeps repeated calls from appending duplicate entries.
            items.Clear();
            items.Add(CreateImageComboItem("MultiCamera-1", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-1"), "./Images/1024x811/Button-5-5.png"));
            items.Add(CreateImageComboItem("MultiCamera-4", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-4"), "./Images/1024x811/Button-2-2.png"));
            items.Add(CreateImageComboItem("MultiCamera-9", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-9"), "./Images/1024x811/Button-3-3.png"));
            items.Add(CreateImageComboItem("MultiCamera-10", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-10"), "./Images/1024x811/Button-3-10.png"));
            items.Add(CreateImageComboItem("MultiCamera-16", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-16"), "./Images/1024x811/Button-4-4.png"));
            items.Add(CreateImageComboItem("MultiCamera-25", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-25"), "./Images/1024x811/Button-5-5.png"));
            items.Add(CreateImageComboItem("MultiCamera-36", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-36"), "./Images/1024x811/Button-6-6.png"));
            items.Add(CreateImageComboItem("MultiCamera-64", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-64"), "./Images/1024x811/Button-8-8.png"));
            items.Add(CreateImageComboItem("MultiCamera-100", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-100"), "./Images/1024x811/Button-10-10.png"));
            items.Add(CreateImageComboItem("MultiCamera-FullScreen", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-FullScreen"), "./Images/1024x811/10_fullscreen.png"));
            items.Add(CreateImageComboItem("MultiCamera-SpotMonitor", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SpotMonitor"), "./Images/1024x811/Button-Spot-Monitor.png"));
            items.Add(CreateImageComboItem("MultiCamera-SpotMonitorLeft", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SpotMonitorLeft"), "./Images/1024x811/7_spot_monitor_left.png"));
            items.Add(CreateImageComboItem("MultiCamera-SpotMonitorUp", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SpotMonitorUp"), "./Images/1024x811/7_spot_monitor_right.png"));
            items.Add(CreateImageComboItem("MultiCamera-SpotMonitorRight", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SpotMonitorRight"), "./Images/1024x811/7_spot_monitor_up.png"));
            items.Add(CreateImageComboItem("MultiCamera-SpotMonitorDown", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SpotMonitorDown"), "./Images/1024x811/7_spot_monitor_down.png"));
            items.Add(CreateImageComboItem("MultiCamera-SideBySide", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SideBySide"), "./Images/1024x811/Button-Side.png"));
            items.Add(CreateImageComboItem("MultiCamera-SearchBySireen", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-SearchBySireen"), "./Images/1024x811/Button-Search.png"));
            items.Add(CreateImageComboItem("MultiCamera-PermManSearch", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-PermManSearch"), "./Images/1024x811/Button-Person-Manual.png"));
            // "MultiCamera-8" is added last so that it sits at index 18, the position both mapping
            // methods give it.
            items.Add(CreateImageComboItem("MultiCamera-8", AppLib.lib.clsFuncs.PopulateMultilangual(_comboitem, "MultiCamera-8"), "./Images/1024x811/Button-Side.png"));
            // Selection is set three ways, on the item's IsSelected, on SelectedItem and on
            // SelectedIndex, all for the same index.
            var item = (ComboBoxEditItem)items[icomboitem];
            item.IsSelected = true;
            cbMultiCamera.SelectedItem = items[icomboitem];
            cbMultiCamera.SelectedIndex = icomboitem;
        }

        /// <summary>
        /// True only for these six exact, case-sensitive codes; for example "zh-cn" returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsSpecialLanguageCode()
        {
            if (AppLib.IngressLib.SystemSettings.LanguageCode == "zh-CN"
                  || AppLib.IngressLib.SystemSettings.LanguageCode == "fa-IR"
                  || AppLib.IngressLib.SystemSettings.LanguageCode == "he-IL"
                  || AppLib.IngressLib.SystemSettings.LanguageCode == "ar-TN"
                  || AppLib.IngressLib.SystemSettings.LanguageCode == "ar-AE"
                  || AppLib.IngressLib.SystemSettings.LanguageCode == "ur-PK")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Feeds the language code into the layout-name mapping. It returns 3 for any code that is
        /// not one of the layout names.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetLanguageLayoutIndex()
        {
            return GetMultiCameraIndex(AppLib.IngressLib.SystemSettings.LanguageCode);
        }

        /// <summary>
        /// Exact, case-sensitive match from layout name to combo position, the inverse of
        /// GetMultiCameraLayoutName for 0 to 18. Unknown and null names fall to the default of 3
        /// ("MultiCamera-10").
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int GetMultiCameraIndex(string _hsettings)
        {
            switch (_hsettings)
            {
                case "MultiCamera-1":
                    return 0;
                case "MultiCamera-4":
                    return 1;
                case "MultiCamera-9":
                    return 2;
                case "MultiCamera-10":
                    return 3;
                case "MultiCamera-16":
                    return 4;
                case "MultiCamera-25":
                    return 5;
                case "MultiCamera-36":
                    return 6;
                case "MultiCamera-64":
                    return 7;
                case "MultiCamera-100":
                    return 8;
                case "MultiCamera-FullScreen":
                    return 9;
                case "MultiCamera-SpotMonitor":
                    return 10;
                case "MultiCamera-SpotMonitorLeft":
                    return 11;
                case "MultiCamera-SpotMonitorUp":
                    return 12;
                case "MultiCamera-SpotMonitorRight":
                    return 13;
                case "MultiCamera-SpotMonitorDown":
                    return 14;
                case "MultiCamera-SideBySide":
                    return 15;
                case "MultiCamera-SearchBySireen":
                    return 16;
                case "MultiCamera-PermManSearch":
                    return 17;
                case "MultiCamera-8":
                    return 18;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Maps a combo position back to its layout name. The default here is
        /// "MultiCamera-FullScreen" (index 9), not index 3's name, so an out-of-range value such as
        /// -1 round-trips to 9.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMultiCameraLayoutName(int isetting)
        {
            switch (isetting)
            {
                case 0:
                    return "MultiCamera-1";
                case 1:
                    return "MultiCamera-4";
                case 2:
                    return "MultiCamera-9";
                case 3:
                    return "MultiCamera-10";
                case 4:
                    return "MultiCamera-16";
                case 5:
                    return "MultiCamera-25";
                case 6:
                    return "MultiCamera-36";
                case 7:
                    return "MultiCamera-64";
                case 8:
                    return "MultiCamera-100";
                case 9:
                    return "MultiCamera-FullScreen";
                case 10:
                    return "MultiCamera-SpotMonitor";
                case 11:
                    return "MultiCamera-SpotMonitorLeft";
                case 12:
                    return "MultiCamera-SpotMonitorUp";
                case 13:
                    return "MultiCamera-SpotMonitorRight";
                case 14:
                    return "MultiCamera-SpotMonitorDown";
                case 15:
                    return "MultiCamera-SideBySide";
                case 16:
                    return "MultiCamera-SearchBySireen";
                case 17:
                    return "MultiCamera-PermManSearch";
                case 18:
                    return "MultiCamera-8";
                default:
                    return "MultiCamera-FullScreen";
            }
        }

        /// <summary>
        /// The default argument hides both indicators. A null node does nothing. Otherwise the
        /// header must be a StackPanel holding a ProgressBarEdit named "pbEvent" and an Image named
        /// "imgEvent"; if either is missing, setting Visibility on the null result throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetNodeEventIndicatorsVisibility(System.Windows.Controls.TreeViewItem node, System.Windows.Visibility visible = Visibility.Collapsed)
        {
            if (node != null)
            {
                var canvas = node.Header as System.Windows.Controls.StackPanel;
                var pbar = (DevExpress.Xpf.Editors.ProgressBarEdit)LogicalTreeHelper.FindLogicalNode(canvas, "pbEvent");
                pbar.Visibility = visible;
                // Tag and Value are reset to 0 on every call, whether the indicators are being
                // shown or hidden.
                pbar.Tag = 0;
                pbar.Value = 0;
                var img = (System.Windows.Controls.Image)LogicalTreeHelper.FindLogicalNode(canvas, "imgEvent");
                img.Visibility = visible;
            }
        }

        /// <summary>
        /// Returns the photo only when the first row has V_IsHasBioPhoto exactly "Y" and a
        /// non-blank V_BioPhotoInString. In every other case, and on any exception such as invalid
        /// base64 or undecodable image bytes, it returns null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage LoadUserBioPhoto(string UserId)
        {
            try
            {
                using (DataTable dt = AppLib.lib.clsFuncs.GetUserPhotoByUserID(UserId))
                {
                    // The row-count check comes first so that an empty result returns null without
                    // indexing Rows[0].
                    if (dt.Rows.Count > 0 && dt.Rows[0]["V_IsHasBioPhoto"].ToString() == "Y")
                    {
                        if (dt.Rows[0]["V_BioPhotoInString"].ToString().Trim() != "")
                        {
                            byte[] imageBytes = Convert.FromBase64String(dt.Rows[0]["V_BioPhotoInString"].ToString().Trim());
                            // The stream is not disposed. Without BitmapCacheOption.OnLoad, a
                            // BitmapImage may read from its StreamSource after EndInit, so the
                            // stream has to stay open.
                            MemoryStream ms = new MemoryStream();
                            ms.Write(imageBytes, 0, imageBytes.Length);
                            // Write leaves the position at the end of the data. Rewinding lets the
                            // decoder read from the first byte.
                            ms.Position = 0;
                            BitmapImage src = new BitmapImage();
                            src.BeginInit();
                            src.StreamSource = ms;
                            // EndInit is where bad image data throws, and the outer catch turns
                            // that into a null return.
                            src.EndInit();
                            return src;
                        }
                    }
                }
            }
            catch { }
            return null;
        }
    }
}
