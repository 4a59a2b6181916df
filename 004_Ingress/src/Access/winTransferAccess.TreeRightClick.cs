/*
 * Makes a right-click select the access-tree node under the pointer by handling the preview
 * mouse-down, before the button's normal handling runs. The click may land on the TreeViewItem
 * itself or on a CheckBox or Image inside its header. Any exception from this lookup is swallowed,
 * so an unexpected layout leaves the selection unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using AppLib.lib;
using AppLib.model;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows.Markup;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DevExpress.Data;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winTransferAccess.xaml
    /// </summary>
    public partial class winTransferAccess : DevExpress.Xpf.Core.DXWindow, IComponentConnector
    {
        void AccessTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // For a CheckBox or an Image, the code climbs Parent twice, through the header
                // StackPanel, to reach the TreeViewItem that owns it.
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tvi = e.Source as TreeViewItem;
                    tvi.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image image = e.Source as System.Windows.Controls.Image;
                    StackPanel sp = image.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;
                    tvi.IsSelected = true;
                }
            }
            catch
            { }
        }
    }
}
