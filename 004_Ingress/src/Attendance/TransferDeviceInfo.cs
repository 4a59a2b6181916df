namespace Ingress.Attendance
{
    using DevExpress.Xpf.Editors;
    using System.Data;
    using System.Windows.Controls;

    /// <summary>
    /// Ties one selected device row to the tree item's tag and the progress bar and info image that
    /// report its transfer.
    /// </summary>
    public class TransferDeviceInfo
    {
        public object[] objTag { get; set; }

        public DataRow drDevice { get; set; }

        public ProgressBarEdit prgBar { get; set; }

        public Image imgInfo { get; set; }
    }
}
