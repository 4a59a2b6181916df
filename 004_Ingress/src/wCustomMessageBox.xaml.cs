/*
 * Builds and shows a modal message dialog with one or two buttons, a description and an icon
 * chosen from a MessageBoxImage value. The constructor passes a MessageBoxContent to LoadDefault.
 * LoadDefault fills in the texts and the icon, sets the Enter and Escape roles of the buttons, and
 * sizes the text area and the window from the measured description. The click handlers set
 * DialogResult and close the window. Window_Loaded then hides the title-bar close button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wCustomMessageBox.xaml
    /// </summary>
    public partial class wCustomMessageBox : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Holds the caller-supplied texts and icon choice; a blank Title or Button1 falls back to
        /// a default, and a blank Button2 makes a single-button box.
        /// </summary>
        public class MessageBoxContent
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public MessageBoxImage Image { get; set; }
            public string Button1 { get; set; }
            public string Button2 { get; set; }
        }

        public wCustomMessageBox(MessageBoxContent MsgBoxContent)
        {
            LoadDefault(MsgBoxContent);
        }

        /// <summary>
        /// The whole body sits in a try whose catch swallows any exception, so a failing step
        /// silently skips every later step and leaves the window partly set up.
        /// </summary>
        protected void LoadDefault(MessageBoxContent MsgBoxContent)
        {
            try
            {
                InitializeComponent();

                this.Title = string.IsNullOrWhiteSpace(MsgBoxContent.Title) ? AppLib.IngressLib.SystemSettings.SoftwareName : MsgBoxContent.Title;
                txtDescription.Text = MsgBoxContent.Description;

                if (string.IsNullOrWhiteSpace(MsgBoxContent.Button1))
                    btn1.Content = AppLib.lib.clsLanguage.Label_OK;
                else
                    btn1.Content = MsgBoxContent.Button1;

                // With one button, btn1 answers both Enter and Escape; with two buttons, Escape
                // goes to btn1 and Enter goes to btn2.
                if (string.IsNullOrWhiteSpace(MsgBoxContent.Button2))
                {
                    btn2.Visibility = Visibility.Collapsed;
                    btn1.IsDefault = true;
                    btn1.IsCancel = true;
                }
                else
                {
                    btn2.Content = MsgBoxContent.Button2;
                    btn1.IsCancel = true;
                    btn2.IsDefault = true;
                }

                Utilities.UIUtility.FixChildElementIssues(this);

                // Pack URI prefix for images compiled into the Ingress assembly; any Image value
                // other than Error, Warning or Question gets the neutral icon.
                string ProjectPath = @"pack://application:,,,/Ingress;component/";
                string ImageName = string.Empty;

                switch (MsgBoxContent.Image)
                {
                    case MessageBoxImage.Error:
                        ImageName = "images/error.png";
                        break;
                    case MessageBoxImage.Warning:
                        ImageName = "images/warning.png";
                        break;
                    case MessageBoxImage.Question:
                        ImageName = "images/question.png";
                        break;
                    default:
                        ImageName = "images/none.png";
                        break;
                }
                imgIcon.Source = (ImageSource)(new ImageSourceConverter()).ConvertFromString(ProjectPath + ImageName);


                // Sizing uses the single-line width. For example, a width of 1000 gives d =
                // ceil(1000/800) = 2, so the text box is 800 wide and two lines tall, and the
                // window is 930 wide. d is 0 only for a zero-width description. Each newline adds
                // 20 to the window height.
                Size s = MeasureString(MsgBoxContent.Description);
                int maxWidth = 800;
                int d = (int)Math.Ceiling(s.Width / maxWidth);
                int cnt = MsgBoxContent.Description.Count(f => f == '\n');

                this.txtDescription.Width = (s.Width > maxWidth) ? maxWidth : s.Width;
                this.txtDescription.Height = (d == 0) ? s.Height : s.Height * (d);
                this.Width = (s.Width > maxWidth) ? maxWidth + 130 : (s.Width + 130);
                this.Height = (d == 0) ? s.Height + 110.0D + (cnt * 20) : s.Height * (d - 1) + 110.0D + (cnt * 20);
            }
            catch { /*Skipp*/ }
        }

        /// <summary>
        /// Lays out the text with the description box's own typeface, size and current DPI, with no
        /// width limit, so Width is the widest line and Height covers every line.
        /// </summary>
        private Size MeasureString(string candidate)
        {
            var formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(this.txtDescription.FontFamily, this.txtDescription.FontStyle, this.txtDescription.FontWeight, this.txtDescription.FontStretch),
                this.txtDescription.FontSize,
                Brushes.Black,
                System.Windows.Media.VisualTreeHelper.GetDpi(this).PixelsPerDip);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// btn1_Click and btn2_Click_1 report true, while btn2_Click and btn1_Click_1 report false;
        /// the XAML decides which handlers are attached, and ShowDialog returns DialogResult.
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btn2_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void btn1_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Finds the DXWindow template's close-button part and makes it disabled and invisible. If
        /// the part is missing, the access fails and the catch ignores it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Button xx = (Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName(this, DevExpress.Xpf.Core.DXWindow.ButtonParts.PART_CloseButton.ToString());
                xx.IsEnabled = false;
                xx.Opacity = 0.0D;
            }
            catch { /*Skipp*/ }
        }
    }
}
