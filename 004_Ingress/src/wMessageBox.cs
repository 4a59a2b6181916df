/*
 * Shows a modal message dialog on a DevExpress window, taking the same kinds of arguments as the
 * standard WPF message box. The constructor hands everything to LoadDefault, which builds the
 * controls, picks the visible buttons, the icon and the default button, then sizes the text box
 * and window from the measured message. The click handlers turn the pressed button into a
 * MessageBoxResult, store it in _ResultBoxMessage and close the window. The caller reads Result
 * once ShowDialog has returned.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core.Native;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wMessageBox.xaml
    /// </summary>
    public partial class wMessageBox : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Replaced in LoadDefault by the caller's result argument, so a window that closes without
        /// a button click reports that value.
        /// </summary>
        private MessageBoxResult _ResultBoxMessage = MessageBoxResult.No;
        /// <summary>
        /// Read by the Yes and No handlers so that an OKCancel box, which shows the Yes/No pair,
        /// still reports OK or Cancel.
        /// </summary>
        private MessageBoxButton ObjectButton = MessageBoxButton.OK;


        public wMessageBox(string message, string title, MessageBoxButton button, MessageBoxImage image, MessageBoxResult result)
        {
            LoadDefault(message, title, button, image, result);
        }

        /// <summary>
        /// Loads the default.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="title">The title.</param>
        /// <param name="button">The button.</param>
        /// <param name="image">The image.</param>
        /// <param name="result">The result.</param>
        protected void LoadDefault(string message, string title, MessageBoxButton button, MessageBoxImage image, MessageBoxResult result)
        {
            try
            {
                InitializeComponent();

                // Runs after InitializeComponent because it writes to the buttons, and before the
                // title is set so that the caller's title replaces the software name it assigns.
                PopulatedMultilangual();

                // ラベルのセッティング
                this.Title = title;
                txtDescription.Text = message;
                ObjectButton = button;

                // Every choice other than OK, including OKCancel, YesNo and YesNoCancel, shows
                // only the Yes/No pair. Hidden, unlike Collapsed, keeps each button's layout
                // space.
                switch (button)
                {
                    case MessageBoxButton.OK:
                        btnNo.Visibility = Visibility.Hidden;
                        btnYes.Visibility = Visibility.Hidden;
                        btnOK.Visibility = Visibility.Visible;
                        break;

                    default:
                        btnNo.Visibility = Visibility.Visible;
                        btnYes.Visibility = Visibility.Visible;
                        btnOK.Visibility = Visibility.Hidden;
                        break;
                }

                // アイコンとサウンドのセッティング
                string path = @"pack://application:,,,/Resources/entrancegate/Images/";
                string filename = string.Empty;

                // Error and Stop are the same enum value as Hand, and Warning is the same as
                // Exclamation. Information, Asterisk and None fall to the default OK icon.
                switch (image)
                {
                    case MessageBoxImage.Hand:
                        filename = "Icon_Error.png";
                        break;

                    case MessageBoxImage.Exclamation:
                        filename = "Icon_Caution.png";
                        break;

                    case MessageBoxImage.Question:
                        filename = "Icon_Information.png";
                        break;

                    default:
                        filename = "Icon_OK.png";
                        break;
                }

                imgIcon.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(path + filename); // アイコン

                this.PlayNotificationSound(); // サウンド

                // 結果をグローバルに渡す
                this._ResultBoxMessage = result;

                // The chosen button becomes IsDefault, so pressing Enter activates it. Any other
                // result, such as Cancel or None, gives No as the default under a Question icon
                // and OK otherwise.
                switch (result)
                {
                    case MessageBoxResult.OK:
                        btnOK.IsDefault = true;
                        break;

                    case MessageBoxResult.Yes:
                        btnYes.IsDefault = true;
                        break;

                    case MessageBoxResult.No:
                        btnNo.IsDefault = true;
                        break;

                    default:

                        if (image == MessageBoxImage.Question)
                            btnNo.IsDefault = true;
                        else
                            btnOK.IsDefault = true;
                        break;
                }

                // ウィンドウサイズの自動調整
                Size size = this.MeasureString(message);
                // Widest text width allowed before the message is treated as wrapping onto extra
                // lines.
                int countLine = 800;
                // Estimates the wrapped line count from the single-line width. An empty message
                // measures zero wide, gives 0 here, and the sizing below falls back to one
                // measured height.
                int numofLine = (int)Math.Ceiling(size.Width / countLine);
                // Each explicit newline adds 20 to the window height on top of the measured text
                // height.
                int countBreakLine = message.Count(f => f == '\n');

                txtDescription.Width = size.Width > countLine ? countLine : size.Width;
                txtDescription.Height = numofLine == 0 ? size.Height : (size.Height * numofLine);

                this.Width = size.Width > countLine ? countLine + 130 : size.Width + 130;
                // Worked example with countLine 800: a 1000-wide message gives numofLine 2, so the
                // text box is 800 wide and two line heights tall, and the window is 930 wide and
                // two line heights plus 110 plus 20 per '\n' tall. A 500-wide message gives
                // numofLine 1, a 630-wide window and a height of line height plus 110.
                this.Height = numofLine == 0 ? size.Height + 110 + (countBreakLine * 20) : (size.Height * numofLine) + 110 + (countBreakLine * 20);
            }
            catch { }
        }

        /// <summary>
        /// Populateds the multilangual.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            btnNo.Content = clsLanguage.YesNo_No;
            btnYes.Content = clsLanguage.YesNo_Yes;
            btnOK.Content = clsLanguage.Label_OK;
            this.Title = SystemSettings.SoftwareName;
        }

        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="candidate">The candidate.</param>
        /// <returns></returns>
        private Size MeasureString(string candidate)
        {
            // Measures with the text box's own font settings so the result matches what the box
            // will render. With no maximum width set, Width is the widest line and Height spans
            // every line break.
            var formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(txtDescription.FontFamily, txtDescription.FontStyle, txtDescription.FontWeight, txtDescription.FontStretch),
                txtDescription.FontSize,
                Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);

            return new Size(formattedText.Width, formattedText.Height);
        }

        #region ====== Events ======

        /// <summary>
        /// For an OKCancel box the Yes button stands in for OK. A true DialogResult makes
        /// ShowDialog return true.
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            if (ObjectButton == MessageBoxButton.OKCancel)
            {
                // swap IF it's pressed OK
                this._ResultBoxMessage = MessageBoxResult.OK;
            }
            else
            {
                this._ResultBoxMessage = MessageBoxResult.Yes;
            }


            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Result becomes OK while DialogResult is false, the same DialogResult the No button
        /// gives, so callers that need to tell these apart read Result.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this._ResultBoxMessage = MessageBoxResult.OK;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// For an OKCancel box the No button stands in for Cancel.
        /// </summary>
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            if (ObjectButton == MessageBoxButton.OKCancel)
            {
                // swap IF it's pressed OK
                this._ResultBoxMessage = MessageBoxResult.Cancel;
            }
            else
            {
                this._ResultBoxMessage = MessageBoxResult.No;
            }

            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Looks up the DXWindow template part by name and makes its close button disabled and
        /// invisible instead of removing it. If the lookup or the cast fails, the empty catch
        /// leaves the button as it was.
        /// </summary>
        private void MessageBoxForm_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // hide close button
                var closeButton = (Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_CloseButton.ToString());
                closeButton.IsEnabled = false;
                closeButton.Opacity = 0;
            }
            catch { }
        }

        private void MessageBoxForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        #endregion

        #region ====== Methods ======

        /// <summary>
        /// Holds the result of the last button pressed, or the result passed to the constructor if
        /// no button was pressed.
        /// </summary>
        public MessageBoxResult Result
        {
            get
            {
                return this._ResultBoxMessage;
            }
        }

        #endregion
    }
}
