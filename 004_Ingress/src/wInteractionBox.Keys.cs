using System.Windows;
using System.Windows.Input;

namespace Ingress
{
    public partial class wInteractionBox
    {
        /// <summary>The box's keys: Escape closes it (as its close button does; Window_Closing still refuses while a delete runs).</summary>
        private static class CheckKeyStoreChannelBox
        {
            public static void CheckKeyStoreChannelSubClass(Window window)
            {
                window.PreviewKeyDown += (sender, e) =>
                {
                    if (e.Key == Key.Escape)
                    {
                        e.Handled = true;
                        window.Close();
                    }
                };
            }
        }
    }
}
