using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress.Access
{
    /// <summary>Headers and tool tips of the nodes of the door and device trees.</summary>
    public static class FormProperty
    {
        static readonly string[] images = { "Device", "DoorIn", "DoorOut", "Device", "Palm", "iComm" };

        /// <summary>A node header: the image of its kind, a check box when asked, and its text (in the given colour).</summary>
        public static StackPanel AssignTreeElementInfo(int type, string text, bool hasCheckBox, bool isChecked, Brush foreground = null)
        {
            StackPanel header = TreeViewHelpers.ControlInvoker.CreateHeader(type >= 0 && type < images.Length ? images[type] : null, text, hasCheckBox, true, isChecked);
            if (foreground != null)
            {
                foreach (object child in header.Children)
                {
                    if (child is TextBlock block)
                        block.Foreground = foreground;
                }
            }
            return header;
        }

        /// <summary>The tool tip of a terminal node: its address, model, serial number and state.</summary>
        public static string GenerateControllerToolTip(string ipAddress, string model, string serialNo, string state)
        {
            string tip = "IP: " + ipAddress + "\nModel: " + model + "\nSN: " + serialNo;
            return string.IsNullOrEmpty(state) ? tip : tip + "\n" + state;
        }
    }
}
