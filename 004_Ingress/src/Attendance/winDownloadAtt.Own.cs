using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of winDownloadAtt's lost pieces, and its device tree's node parts.
    /// </summary>
    public partial class winDownloadAtt
    {
        // The folder under the program's folder that holds the terminals' attendance photos
        // (created before the devices are read and deleted after them).
        private const string PHOTO_ATTTENDANCE_PATH = "Capture_Attendance";

        // The messages of a download run: errors, per-device results and what was downloaded.
        private List<string> lstDeviceErrors = new List<string>(), dictDevice = new List<string>(), dicDownloaded = new List<string>();
        private List<string> processedDevices = new List<string>();
        private List<TransferDeviceInfo> _device = new List<TransferDeviceInfo>();
        private bool isFinishedAfterError, dictError, isTimerEnded, bCancelDownload, isDownloading, hasError;

        // The UI-thread calls of the progress bars and info images.
        protected delegate void InitProgressBarCallback(ProgressBarEdit prgBar);
        protected delegate void UpdProgressBarCallback(ProgressBarEdit prgBar, double value);
        protected delegate void UpdProgressBarErrorCallback(ProgressBarEdit prgBar);
        protected delegate void InitImageInfoCallback(Image imgInfo, string sDeviceName, string sSerialNo, string sContent);

        // The window's choices are locked while a download runs.
        private void setControlsEnabled(bool enabled)
        {
            isDownloading = !enabled;
            btnOK.IsEnabled = btnCancel.IsEnabled = enabled;
            chkCreateUser.IsEnabled = chkDeleteLog.IsEnabled = chkDownloaded.IsEnabled = chkAttnPhoto.IsEnabled = enabled;
            DeviceTreeView.IsEnabled = enabled;
        }

        private bool IsTreeItemChecked(TreeViewItem item)
        {
            return clsUICommon.IsChecked(item);
        }

        // A device node's header: check box, image, name, progress bar and info image.
        private static Panel TreeItemHeader(TreeViewItem item)
        {
            return item.Header as Panel;
        }

        private ProgressBarEdit GetTreeItemProgressBar(TreeViewItem item)
        {
            Panel header = TreeItemHeader(item);
            return header == null ? null : header.Children.OfType<ProgressBarEdit>().FirstOrDefault();
        }

        private Image GetTreeItemInfoImage(TreeViewItem item)
        {
            Panel header = TreeItemHeader(item);
            return header == null ? null : header.Children.OfType<Image>().LastOrDefault();
        }

        // Shows or hides a node's progress bar and info image.
        private void SetTreeItemVisibility(TreeViewItem item, Visibility visibility)
        {
            ProgressBarEdit bar = GetTreeItemProgressBar(item);
            Image info = GetTreeItemInfoImage(item);
            if (bar != null) bar.Visibility = visibility;
            if (info != null) info.Visibility = visibility;
        }
    }
}
