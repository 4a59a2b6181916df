/*
 * Pairs a tree view item with its door's ID, connection flags and numeric device status.
 */
namespace Ingress.Monitoring
{
    public class TreeViewSelectedDeviceModel
    {
        public System.Windows.Controls.TreeViewItem Item { get; set; }
        public string DoorID { get; set; }
        public bool Connected { get; set; }
        public bool Connecting { get; set; }
        public int DeviceStatus { get; set; }

        public TreeViewSelectedDeviceModel()
        {
            // Starts status at zero; both connection flags default to false.
            this.DeviceStatus = 0;
        }
    }
}
