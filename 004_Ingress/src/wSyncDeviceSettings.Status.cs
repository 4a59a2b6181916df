using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.model;

namespace Ingress
{
    /// <summary>
    /// The state and the status reporting of the synchronisation: the texts of its steps, the
    /// devices that failed, the status log, the grid's states, the log file of each device and
    /// the command to the server.
    /// </summary>
    public partial class wSyncDeviceSettings
    {
        // The texts of the synchronisation's steps, shown before the device's name.
        private readonly string txtSynchronizingMsg = clsFuncs.PopulateMultilangual("sDZbpKjKU0");
        private readonly string txtUploadFailedMsg = clsFuncs.PopulateMultilangual("BPQbGFM6fy");
        private readonly string txtControllerUsersMsg = clsFuncs.PopulateMultilangual("BsEbxjjFlP");
        private readonly string txtNoDeviceSelectedMsg = clsFuncs.PopulateMultilangual("BVEb9dLWXy");
        private readonly string txtAccessLevelMsg = clsFuncs.PopulateMultilangual("D32beKAdeA");
        private readonly string txtTimezoneMsg = clsFuncs.PopulateMultilangual("D3gbjVNqxD");
        private readonly string txtHolidayMsg = clsFuncs.PopulateMultilangual("FBVboRG6af");
        private readonly string txtSynchronizedMsg = clsFuncs.PopulateMultilangual("HBFbZ1kS4U");
        private readonly string txtDoorSettingsMsg = clsFuncs.PopulateMultilangual("HCYbTpirww");
        private readonly string txtDeviceInformationMsg = clsFuncs.PopulateMultilangual("ISyb2PIVkC");
        private readonly string txtStartUploadMsg = clsFuncs.PopulateMultilangual("JtWb7HVu9y");
        private readonly string txtUploadingMsg = clsFuncs.PopulateMultilangual("VvCbCeuKiJ");
        private readonly string txtRebootFailedMsg = clsFuncs.PopulateMultilangual("W6pb3CP2MJ");
        private readonly string txtInvalidDeviceMsg = clsFuncs.PopulateMultilangual("XYMbSo79VF");
        private readonly string txtCloseCaption = clsFuncs.PopulateMultilangual("cSXbV4eSS5");
        private readonly string txtDeviceInfoValidMsg = clsFuncs.PopulateMultilangual("i2eb4A6qfl");
        private readonly string txtHolidayDataMsg = clsFuncs.PopulateMultilangual("iuWbDa870B");
        private readonly string txtNotConnectedMsg = clsFuncs.PopulateMultilangual("lnUbkyc2N5");
        private readonly string txtInvalidDevicePromptMsg = clsFuncs.PopulateMultilangual("mrybrLh85i");
        private readonly string txtAccessGroupMsg = clsFuncs.PopulateMultilangual("nKdbWcXWFk");
        private readonly string txtPreparingMsg = clsFuncs.PopulateMultilangual("q4DbBBxCvu");
        private readonly string txtRebootingMsg = clsFuncs.PopulateMultilangual("sHcbhRJiCX");
        private readonly string txtDeleteUsersMsg = clsFuncs.PopulateMultilangual("txtDeleteUsersMsg");
        private readonly string txtSyncUsersMsg = clsFuncs.PopulateMultilangual("txtSyncUsersMsg");
        private readonly string txtTimezoneDataMsg = clsFuncs.PopulateMultilangual("xnrbwce62W");
        private readonly string txtEmptyUserPromptMsg = clsFuncs.PopulateMultilangual("y5kbKGqCdA");
        private readonly string txtSyncFailedMsg = clsFuncs.PopulateMultilangual("ziobiBhyIs");

        // The run: the devices synchronised so far, whether it runs and whether it finished.
        private int iSyncedCount;
        private bool bSyncRunning;
        private bool bSyncFinished;

        // The devices that failed in this run, by name.
        private readonly List<string> lstFailedDevice = new List<string>();

        // The run's choices that the worker reads: restart the terminals after the run, and the
        // names of the devices updated ("A, B, ").
        private bool bRebootTerminal;
        private string updateDevice = string.Empty;

        /// <summary>The texts of the synchronisation's messages, each its key in the language file.</summary>
        private static class lang
        {
            public static string issueLD => clsFuncs.PopulateMultilangual("issueLD");
            public static string msgDeviceInfoIsValid => clsFuncs.PopulateMultilangual("msgDeviceInfoIsValid");
            public static string msgDeviceIsNotConnected => clsFuncs.PopulateMultilangual("msgDeviceIsNotConnected");
            public static string msgDeviceIsSynchronized => clsFuncs.PopulateMultilangual("msgDeviceIsSynchronized");
            public static string msgDeviceSynchronizedFailed => clsFuncs.PopulateMultilangual("msgDeviceSynchronizedFailed");
            public static string msgErrAccessorIsInvalid => clsFuncs.PopulateMultilangual("msgErrAccessorIsInvalid");
            public static string msgErrLoadDatabaseTable => clsFuncs.PopulateMultilangual("msgErrLoadDatabaseTable");
            public static string msgInProcessingDevice => clsFuncs.PopulateMultilangual("msgInProcessingDevice");
            public static string msgInSynchronizedDevice => clsFuncs.PopulateMultilangual("msgInSynchronizedDevice");
            public static string msgInvalidDeviceSynchronized => clsFuncs.PopulateMultilangual("msgInvalidDeviceSynchronized");
            public static string msgTryConnectToValidDevice => clsFuncs.PopulateMultilangual("msgTryConnectToValidDevice");
        }

        /// <summary>A device's result in the grid (status) and its detail (dStatus).</summary>
        private static class SyncStatus
        {
            public const string FAILED = "FAILED";
            public const string FAILED_DET = "FAILED_DET";
            public const string RESTART = "RESTART";
            public const string RESTART_DET = "RESTART_DET";
            public const string SUCCESS = "SUCCESS";
            public const string SUCCESS_DET = "SUCCESS_DET";
        }

        /// <summary>Where the screen writes its error log entries.</summary>
        private static class clsTrace
        {
            public static string Usrnm => AppLib.IngressLib.SystemSettings.SystemUserName;
            public const string ClassNmeSyncDeviceSettings = nameof(wSyncDeviceSettings);
        }

        /// <summary>The communication modes of the terminals (0 over the network).</summary>
        private static class Contants
        {
            public static class MachineCommmode
            {
                public const int IPaddress = 0;
            }
        }

        /// <summary>The terminal's options the synchronisation reads, by their names.</summary>
        private static class SourceKey
        {
            public const string SYSOP_FMM100_ADJUTS_FAN = "SYSOP_FMM100_ADJUTS_FAN";
        }

        /// <summary>The window and the door groups' tree, as the tree view helpers make them.</summary>
        private static class clsUIHelper
        {
            public static void InitializeWindow(DevExpress.Xpf.Core.DXWindow window)
            {
                Helpers.AppHelper.InitializeWindow(window);
            }

            public static StackPanel FormatHierarchyTreeViewItem(string image, string text, bool hasCheckBox, bool isEnabled, RoutedEventHandler click)
            {
                return TreeViewHelpers.ControlInvoker.BasicSetCheckBoxControl(image, text, hasCheckBox, isEnabled, click);
            }

            public static void UpdateTextBlockRootNodeTreeView(TreeViewItem item, int count, string caption)
            {
                TreeViewHelpers.ControlInvoker.SetNodeCount(item, count, caption);
            }
        }

        /// <summary>
        /// The door groups under the group (the "Parent/Child" relation of its table) as nodes
        /// under its node, each with its count of doors; the number of doors below the group.
        /// </summary>
        private int RecursivelyPopulate(DataTable doors, DataRow group, TreeViewItem node)
        {
            int total = 0;
            foreach (DataRow child in group.GetChildRows("Parent/Child"))
            {
                int own = doors.Select("GroupID = " + child["GroupID"]).Length;
                TreeViewItem childNode = new TreeViewItem
                {
                    Header = clsUIHelper.FormatHierarchyTreeViewItem(clsLanguage.Label_Any, child["Descriptions"].ToString(), true, true, _ProcessBoxCheckedUnchecked),
                    Tag = new object[] { child["GroupID"].ToString(), child["ParentID"].ToString(), child["tblPathName"].ToString(), "1" },
                    ItemContainerStyle = FindResource("HierarchyTreeViewItemContainerStyle") as Style
                };
                node.Items.Add(childNode);
                int below = RecursivelyPopulate(doors, child, childNode);
                clsUIHelper.UpdateTextBlockRootNodeTreeView(childNode, own + below, child["Descriptions"].ToString());
                total += own + below;
            }
            return total;
        }

        /// <summary>Ticking a door group ticks (or clears) every group under it.</summary>
        private void _ProcessBoxCheckedUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            DependencyObject current = box;
            while (current != null && !(current is TreeViewItem))
                current = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
            if (box != null && current is TreeViewItem node)
                SetChildrenChecked(node, box.IsChecked == true);
        }

        private static void SetChildrenChecked(TreeViewItem node, bool isChecked)
        {
            foreach (TreeViewItem child in node.Items.OfType<TreeViewItem>())
            {
                CheckBox box = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(child);
                if (box != null)
                    box.IsChecked = isChecked;
                SetChildrenChecked(child, isChecked);
            }
        }

        /// <summary>The groups that hold other groups are shown in bold, from the level given down.</summary>
        private static void SetBoldTextToChildren(TreeViewItem node, int level)
        {
            if (node.Items.Count > 0 && node.Header is Panel header)
                foreach (TextBlock text in header.Children.OfType<TextBlock>())
                    text.FontWeight = FontWeights.Bold;
            foreach (TreeViewItem child in node.Items.OfType<TreeViewItem>())
                SetBoldTextToChildren(child, level + 1);
        }

        /// <summary>The node is ticked, with every group under it.</summary>
        private static void CheckCurrentNode(TreeViewItem node)
        {
            CheckBox box = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(node);
            if (box != null)
                box.IsChecked = true;
            SetChildrenChecked(node, true);
        }

        private void AddFailedDeviceList(string deviceName)
        {
            if (!lstFailedDevice.Contains(deviceName))
                lstFailedDevice.Add(deviceName);
        }

        private bool IsDeviceFailedSync(string deviceName)
        {
            return lstFailedDevice.Contains(deviceName);
        }

        private ObjDeviceSync GetDeviceObj(string deviceName)
        {
            return _pvtAllItemSelected.FirstOrDefault(d => d.DeviceName == deviceName);
        }

        /// <summary>A line of the status log: the time and the text, in red for an error.</summary>
        private void ShowCurrentUpdateStatus(string text, bool isError)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                Paragraph paragraph = new Paragraph(new Run(DateTime.Now.ToString("HH:mm:ss") + "  " + text)) { Margin = new Thickness(0) };
                if (isError)
                    paragraph.Foreground = Brushes.Red;
                txtCurrentStatus.Document.Blocks.Add(paragraph);
                txtCurrentStatus.ScrollToEnd();
            }));
        }

        /// <summary>A device's state in the grid (status) with the step that set it (dStatus).</summary>
        private void UpdateDeviceStatus(string deviceName, string status, string detail)
        {
            ObjDeviceSync device = GetDeviceObj(deviceName);
            if (device == null)
                return;
            device.status = status;
            device.dStatus = detail;
            ShowGridCurrentStatus();
        }

        private void ShowGridCurrentStatus()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                grdDevice.ItemsSource = null;
                grdDevice.ItemsSource = _pvtAllItemSelected;
            }));
        }

        /// <summary>Lets the window draw itself while the run goes on in the same thread.</summary>
        private void DoEvents()
        {
            Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        private static int SendCommandToServer(string command)
        {
            return string.IsNullOrEmpty(command) ? 0 : MainWindow.SendCommandToServer(command);
        }

        /// <summary>Sends the controllers' commands to the server: 0 when they were sent.</summary>
        private static int IsCommandSent(string command)
        {
            return SendCommandToServer(command);
        }

        private void ShowTreeView(bool show)
        {
            treeView.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The number of devices chosen, in the progress bar's text.</summary>
        private void ShowCurrentStatusBar()
        {
            prgScanDevice.DisplayFormatString = _pvtAllItemSelected.Count + " " + clsFuncs.PopulateMultilangual("Device");
        }

        /// <summary>While the run goes on, nothing else can be started or closed.</summary>
        private void ShowSyncControlStatus(bool isRunning)
        {
            btnStartSync.IsEnabled = !isRunning;
            btnCancel.IsEnabled = !isRunning;
            btnExport.IsEnabled = !isRunning;
            chkShowTreeView.IsEnabled = !isRunning;
            treeView.IsEnabled = !isRunning;
        }

        private void ShowSyncControlStatus_SingleDevice(bool isRunning)
        {
            btnStartSync.IsEnabled = !isRunning;
            btnCancel.IsEnabled = !isRunning;
            btnExport.IsEnabled = !isRunning;
        }

        /// <summary>The log file of a device's run (SyncLog beside the program, by name and serial number).</summary>
        private StreamWriter WriteSyncLogFile(string deviceName, string serialNo)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyncLog");
            Directory.CreateDirectory(folder);
            string name = string.Join("_", (deviceName + "_" + serialNo).Split(Path.GetInvalidFileNameChars()));
            return new StreamWriter(Path.Combine(folder, name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt"), true);
        }

        /// <summary>A line of the device's log file: the time, the text and the values after it.</summary>
        private void WriteSyncLogDetails(StreamWriter writer, string text, params object[] values)
        {
            writer?.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + text + string.Join(" ", values));
        }

        private void CloseStreamWritter(DeviceInfo device)
        {
            device.StreamWritter?.Close();
            device.StreamWritter = null;
        }
    }
}
