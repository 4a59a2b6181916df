using System.Windows.Controls;
using System.Windows.Media;
using AppLib.lib;

namespace Ingress.systemsetting
{
    public partial class pnlEvents_Alarm
    {
        /// <summary>The colour the event grids show an event in: that of its priority (none when it has none).</summary>
        protected SolidColorBrush GetBackgroundColorBySystemMessageID(string eventID)
        {
            return GetGridColorBuColorID(clsFuncs.GetSystemEventColorID(eventID));
        }

        /// <summary>A tool tip of the text, wrapped.</summary>
        protected static ToolTip CreateToolTip(string text)
        {
            return new ToolTip { Content = new TextBlock { Text = text, TextWrapping = System.Windows.TextWrapping.Wrap, MaxWidth = 300 } };
        }
    }
}
