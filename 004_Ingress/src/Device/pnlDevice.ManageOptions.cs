/*
 * Nested in the pnlDevice user control, an enum names device management operations, each with an
 * explicit integer value.
 */
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using Newtonsoft.Json.Linq;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for pnlDevice.xaml
    /// </summary>
    public partial class pnlDevice : UserControl
    {

        /// <summary>
        /// Because every value is set explicitly, each member keeps its number even if the members
        /// are reordered.
        /// </summary>
        public enum DeviceManageOptions
        {
            ClearAllData = 0,
            ClearTransactionLog = 1,
            RebootTerminal = 2,
            PowerOff = 3,
            SynchronizeDateTime = 4,
            ClearAdministrator = 5,
            ClearAttPhoto = 6
        }
    }
}
