// Stand-in for the door controllers' pull SDK (AppLib.core.PullSDK over the controllers' native
// library). No controller can be reached: the broadcast search finds none, connecting fails, and
// every call returns its failure value.
using System.Data;

namespace AppLib.core
{
    public class PullSDK
    {
        /// <summary>The controllers that answer the broadcast search: none.</summary>
        public DataTable SearchDevice()
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "DeviceName", "IP Address", "Subnet", "Gateway", "SerialNumber", "Model", "MAC" })
                table.Columns.Add(column, typeof(string));
            return table;
        }

        public bool Connect_Net(string ipAddress, int port, int timeout) => false;

        /// <summary>A parameter of the connected controller; with none connected, empty.</summary>
        public string GetDeviceParam(string name) => string.Empty;

        /// <summary>The rows of a table of the connected controller; with none connected, none.</summary>
        public DataTable GetDeviceData(string table, string fieldNames, string filter) => new DataTable(table);

        public bool DeleteDeviceData(string table, string filter) => false;

        public void Disconnect() { }

        public bool ModifyDeviceIP(string macAddress, string ipAddress, string gateway, string subnet) => false;
    }
}
