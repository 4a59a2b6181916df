using System.Windows;
using System.Windows.Input;

namespace Ingress
{
    // The import windows' captions and the check box header of their grids.
    internal static partial class UiHelper
    {
        /// <summary>Shows the window's title and captions in the chosen language.</summary>
        public static void Translate(Window window)
        {
            window.Title = AppLib.lib.clsFuncs.PopulateMultilangual(window.Title);
            UpdateElementLanguage(window);
        }

        /// <summary>A column header holding a check box, ticked by status, that calls the handler when clicked.</summary>
        public static DataTemplate CreateCheckBoxHeaderTemplate(bool status, MouseButtonEventHandler handler)
        {
            return TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, handler);
        }
    }
}
