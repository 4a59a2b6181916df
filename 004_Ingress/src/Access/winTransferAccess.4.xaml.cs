using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using Ingress.Setting;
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
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeComponent()
        {
            if (HXgHzmFP4Nw)
            {
                return;
            }
            HXgHzmFP4Nw = true;
            Uri resourceLocator = new Uri(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1941754), UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    AccessTreeView = (TreeView)target;
                    AccessTreeView.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(AccessTreeView_PreviewMouseLeftButtonDown);
                    AccessTreeView.PreviewMouseRightButtonDown += new MouseButtonEventHandler(AccessTreeView_PreviewMouseRightButtonDown);
                    break;
                case 2:
                    grd1 = (RowDefinition)target;
                    break;
                case 3:
                    grd2 = (RowDefinition)target;
                    break;
                case 4:
                    grd3 = (RowDefinition)target;
                    break;
                case 5:
                    grdExpand1 = (Grid)target;
                    break;
                case 6:
                    chkReplace = (DevExpress.Xpf.Editors.CheckEdit)target;
                    break;
                case 7:
                    tblReplace = (TextBlock)target;
                    break;
                case 8:
                    grdExpand2 = (Grid)target;
                    break;
                case 9:
                    chkUploadNew = (DevExpress.Xpf.Editors.CheckEdit)target;
                    break;
                case 10:
                    tblUploadNew = (TextBlock)target;
                    break;
                case 11:
                    grdExpand3 = (Grid)target;
                    break;
                case 12:
                    chkDoNotUploadOthers = (DevExpress.Xpf.Editors.CheckEdit)target;
                    break;
                case 13:
                    tblDoNotUploadOthers = (TextBlock)target;
                    break;
                case 14:
                    grpLog = (GroupBox)target;
                    break;
                case 15:
                    rtbStatus = (RichTextBox)target;
                    break;
                case 16:
                    barProgress = (DevExpress.Xpf.Editors.ProgressBarEdit)target;
                    break;
                case 17:
                    btnOK = (Button)target;
                    btnOK.Click += new RoutedEventHandler(btnOK_Click);
                    break;
                case 18:
                    btnCancel = (Button)target;
                    btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
                    break;
                default:
                    HXgHzmFP4Nw = true;
                    break;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}
