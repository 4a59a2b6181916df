using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// Puts every text of a screen into the chosen language: the title, and the text, content,
        /// header and tool tip of each element below it that holds a text, taken as its key.
        /// </summary>
        private static void TranslateTexts(DependencyObject element)
        {
            if (element == null)
                return;
            switch (element)
            {
                case Window window when window.Title != null:
                    window.Title = PopulateMultilangual(window.Title);
                    break;
                case TextBlock block when !string.IsNullOrEmpty(block.Text):
                    block.Text = PopulateMultilangual(block.Text);
                    break;
                case HeaderedContentControl headered when headered.Header is string sHeader:
                    headered.Header = PopulateMultilangual(sHeader);
                    break;
                case ContentControl content when content.Content is string sContent:
                    content.Content = PopulateMultilangual(sContent);
                    break;
            }
            if (element is FrameworkElement framework && framework.ToolTip is string sToolTip)
                framework.ToolTip = PopulateMultilangual(sToolTip);
            foreach (object objChild in LogicalTreeHelper.GetChildren(element))
                TranslateTexts(objChild as DependencyObject);
        }

        /// <summary>Puts the texts of a window or panel into the chosen language.</summary>
        public static void ApplyTranslation(DependencyObject element)
        {
            TranslateTexts(element);
        }

        /// <summary>Puts the texts of a window or panel into the chosen language.</summary>
        public static void ChangeLanguage(DependencyObject element)
        {
            TranslateTexts(element);
        }

        /// <summary>Shows a message with the information sign, under the software's name.</summary>
        public static void ShowInformationMsg(string sMessage)
        {
            ShowMessageBox(sMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>Gives a worker thread the culture the screens' texts are built in (as the main thread's, clsCommon.SetLocale).</summary>
        public static void InitThread()
        {
            clsCommon.SetLocale();
        }

        /// <summary>Keeps a window from being made smaller than the size it opens with.</summary>
        public static void SetMinSizeWindow(Window window)
        {
            if (window == null)
                return;
            if (!double.IsNaN(window.Width))
                window.MinWidth = window.Width;
            if (!double.IsNaN(window.Height))
                window.MinHeight = window.Height;
        }
    }
}
