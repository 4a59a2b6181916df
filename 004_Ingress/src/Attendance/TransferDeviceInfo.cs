/*
 * Holds one device's table row together with the tree-view tag, progress bar and status image tied
 * to it, and exposes typed reads of the row's columns, so a caller can carry a device and its
 * on-screen controls as one object.
 */
namespace Ingress.Attendance
{
    using DevExpress.Xpf.Editors;
    using System.Data;
    using System.Windows.Controls;

    public class TransferDeviceInfo
    {
        public object[] objTag { get; set; }

        public DataRow drDevice { get; set; }

        public ProgressBarEdit prgBar { get; set; }

        public Image imgInfo { get; set; }

        // The device row's values (columns of the device table, see Constants).
        public int id => AppLib.lib.clsCommon.ToInt(Field("DeviceID"));

        public int iClassNum => AppLib.lib.clsCommon.ToInt(Field(Constants.ClassNumField));

        public int iDeviceTypeID => AppLib.lib.clsCommon.ToInt(Field(Constants.DeviceTypeField));

        public int iTimeZone => AppLib.lib.clsCommon.ToInt(Field("TimeZone"));

        public int isFace => AppLib.lib.clsCommon.ToInt(Field(Constants.FaceField));

        public string sSerialNumber => Field(Constants.SerialNumberField).ToString();

        public string sDeviceName => Field("DeviceName").ToString();

        private object Field(string column)
        {
            // Gives an empty string when there is no row or the table lacks the column, so a
            // missing column never throws: the int properties pass that empty string to ToInt and
            // the string properties return it.
            return drDevice != null && drDevice.Table.Columns.Contains(column) ? drDevice[column] : string.Empty;
        }
    }
}
