using System.Security;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;

namespace Ingress
{
    public partial class MainWindow : DXRibbonWindow
    {
        // The templates of the status bar's login and version items; none set: the item shows
        // its text plainly.
        private DataTemplate LoginInfoTemplate_V3, LoginInfoTemplate_WithoutLogin, LoginInfoTemplate_Login;
        private DataTemplate bbiSDKVersion_DataTemplate;

        // The bindable display settings that the windows and the setup wizard use, made once.
        static MainWindow()
        {
            objMainWindow = new ObjMainWindow();
        }

        /// <summary>The template of a status bar item that shows the text; without a text, the item's own template.</summary>
        private static DataTemplate CreateStatusBarTemplate(DataTemplate itemTemplate, string text)
        {
            if (string.IsNullOrEmpty(text))
                return itemTemplate;
            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.TextProperty, text);
            return new DataTemplate { VisualTree = textBlock };
        }

        /// <summary>The text with the characters that XML gives a meaning (&lt; &gt; &amp; &quot; &apos;) escaped.</summary>
        private static string XmlEscape(string text)
        {
            return SecurityElement.Escape(text);
        }

        /// <summary>
        /// The mask of the date editors: a date for the Gregorian calendar, else the pattern of
        /// the system date format (objMainWindow.SystemDateFormat).
        /// </summary>
        private static MaskType GetSystemDateFormatType()
        {
            return SystemSettings.Calendar == AppLib.CalendarType.Gregorian ? MaskType.DateTime : MaskType.RegEx;
        }

        /// <summary>Starts the video management system's client environment (the camera clients).</summary>
        private static void InitWindowsClient()
        {
            Milestone.Init();
        }
    }
}
