using System;
using System.Collections.Generic;
using System.Windows.Controls;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;

namespace Ingress.User
{
    public partial class winChangeUserID
    {
        /// <summary>The nodes under a tree node (itself included) whose check box is ticked.</summary>
        private List<TreeViewItem> GetCheckedItem(TreeViewItem item)
        {
            List<TreeViewItem> list = new List<TreeViewItem>();
            if (item == null)
                return list;
            if (Ingress.Modules.TreeViewHelper.IsChecked(item))
                list.Add(item);
            foreach (object child in item.Items)
                list.AddRange(GetCheckedItem(child as TreeViewItem));
            return list;
        }

        int iRecordCount = 0;

        /// <summary>Shows how many log records have been read so far.</summary>
        private void UpdateProgress()
        {
            int count = System.Threading.Interlocked.Increment(ref iRecordCount);
            Dispatcher.BeginInvoke((Action)(() => lblStatus.Content = count.ToString()));
        }

        /// <summary>Removes the user's photo (under the old user ID) from the door controller.</summary>
        private void DeleteUserPhoto(ObjUserInfo obj, int deviceID)
        {
            DeviceInfo objDevice = clsFuncs.GetDeviceInfo(deviceID);
            if (objDevice == null)
                return;
            PullSDK sdk = new PullSDK();
            if (!sdk.Connect_Net(objDevice.TCPIPAddress, objDevice.PortNo, 5000))
                return;
            sdk.DeleteDeviceData("userpic", "Pin=" + obj.sUserID);
            sdk.Disconnect();
        }
    }
}
