/*
 * Plain data holder for one device: its numeric id, IP address, display name, two image paths, and
 * untyped tooltip and bold values.
 */
namespace Ingress.User
{
    public class DeviceInfo
    {
        public int IdDevice { get; set; }

        public string IPaddress { get; set; }

        public string DeviceName { get; set; }

        public string ImagePath { get; set; }

        public string ImagePath2 { get; set; }

        public object ToolTipText { get; set; }

        public object isBold { get; set; }

    }
}
