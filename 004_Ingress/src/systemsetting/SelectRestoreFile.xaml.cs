/*
 * Shows a checkbox tree with one root item per restore file so the user can choose which years to
 * restore. The constructor keeps the caller's list and builds the tree from it. Each item's Tag
 * carries the file's Year, which OK uses to copy each root checkbox state onto every list entry
 * with that year. After DialogResult is true, the caller reads the updated IsSelected flags
 * through ListRestoreFile.
 */
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for SelectRestoreFile.xaml
    /// </summary>
    public partial class wSelectRestoreFile : DevExpress.Xpf.Core.DXWindow
    {
        List<RestoreFile> objResultFile;
        /// <summary>
        /// Holds the same list instance passed to the constructor, not a copy, so flags set in
        /// btnOK_Click are visible to whoever supplied the list.
        /// </summary>
        public List<RestoreFile> ListRestoreFile
        {
            get { return objResultFile; }
            set { objResultFile = value; }
        }

        public wSelectRestoreFile(List<RestoreFile> resFiles)
        {
            InitializeComponent();
            this.DataContext = MainWindow.objMainWindow;
            // Enter triggers OK and Escape triggers Cancel.
            btnOK.IsDefault = true;
            btnCancel.IsCancel = true;
            PopulateMultiText();
            GenerateTreeView(resFiles);
           
        }

        private void PopulateMultiText()
        {
            this.Title = clsFuncs.PopulateMultilangual("Restore file");
            grpRestoreFile.Header = clsFuncs.PopulateMultilangual("List of restore file");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        public void GenerateTreeView(List<RestoreFile> resFiles)
        {
            this.ListRestoreFile = resFiles;

            foreach (var res in this.ListRestoreFile)
            {
                System.Windows.Controls.TreeViewItem treeItem = new System.Windows.Controls.TreeViewItem();
                // Each item receives the file's IsSelected flag, and the last argument is false
                // for the main file and true for every other file.
                treeItem = clsFuncs.CreateTreeViewRootItemNoDelete(res.FileName,
                    "pack://application:,,,/Ingressus;component/resources/direction.png",true, res.IsSelected, res.IsMainFile == true ? false: true);
                // Index 0 must stay the Year, because btnOK_Click reads it back to find the
                // matching list entries.
                treeItem.Tag = new object[] { res.Year, res.FileName, "", "" };

                this.FileTreeView.ItemContainerStyle = this.FindResource("TreeViewItemStyle1") as Style;
                FileTreeView.Items.Add(treeItem);
                treeItem.IsExpanded = true;
            }
        }

         private void FileTreeView_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    System.Windows.Controls.CheckBox chkbox = e.Source as System.Windows.Controls.CheckBox;
                    // Assumes the checkbox sits in a StackPanel whose parent is the TreeViewItem.
                    // If either cast yields null, the access throws and the catch logs it.
                    StackPanel sp = (chkbox.Parent as System.Windows.Controls.StackPanel);
                    TreeViewItem cNode = (sp.Parent as System.Windows.Controls.TreeViewItem);
                    cNode.IsSelected = true;

                    if (chkbox.IsChecked == true)
                    {
                        clsFuncs.SetParentToIndeterminate(cNode, false);
                        clsFuncs.CheckAllchilds(cNode);
                    }
                    else
                    {
                        clsFuncs.SetParentToIndeterminate(cNode, true);
                        clsFuncs.CheckAllchilds(cNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the name FileTreeView_MouseLeftButtonUp, so search the
                // log for that name.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "FileTreeView_MouseLeftButtonUp", "General Error", ex.ToString());
            }
        }

         private void FileTreeView_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
         {
             try
             {
                 // Right-clicking a checkbox, the item itself or its image selects the owning
                 // item, and any other source is ignored.
                 if (e.Source is System.Windows.Controls.CheckBox)
                 {
                     System.Windows.Controls.CheckBox chkbox = e.Source as System.Windows.Controls.CheckBox;
                     StackPanel sp = (chkbox.Parent as System.Windows.Controls.StackPanel);
                     TreeViewItem cNode = (sp.Parent as System.Windows.Controls.TreeViewItem);
                     cNode.IsSelected = true;
                 }
                 else if (e.Source is System.Windows.Controls.TreeViewItem)
                 {
                     System.Windows.Controls.TreeViewItem cNode = e.Source as System.Windows.Controls.TreeViewItem;
                     cNode.IsSelected = true;
                 }
                 else if (e.Source is System.Windows.Controls.Image)
                 {
                     System.Windows.Controls.Image img = e.Source as System.Windows.Controls.Image;
                     StackPanel sp = (img.Parent as System.Windows.Controls.StackPanel);
                     TreeViewItem tempNode = (sp.Parent as System.Windows.Controls.TreeViewItem);
                     tempNode.IsSelected = true;
                 }
             }
             catch
             {
             }
         }

         private void btnOK_Click(object sender, RoutedEventArgs e)
         {
             // When IsServerConfigurationChange returns true, the handler stops before touching
             // the list and the dialog stays open.
             if (MainWindow.IsServerConfigurationChange())
                 return;

             int ntotalcount = FileTreeView.Items.Count;
             for (int i = 0; i < ntotalcount; i++)
             {
                 TreeViewItem cNode = (TreeViewItem)FileTreeView.Items[i];
                 string sNode0 = ((object[])cNode.Tag)[0] == null ? string.Empty : ((object[])cNode.Tag)[0].ToString();
                 System.Windows.Controls.CheckBox mainCB = clsFuncs.GetChildCheckBox(cNode);
                 // Anything but an explicit unchecked counts as selected, so an indeterminate
                 // (null) root box gives true.
                 bool bSelected = mainCB.IsChecked != false;
                 // Select is used for its side effect and ToList forces it to run. Every entry
                 // whose Year equals the parsed tag gets the same flag, for example a checked 2020
                 // root sets IsSelected true on all 2020 entries.
                 this.ListRestoreFile.Where(x => x.Year.Equals(clsCommon.ToInt(sNode0))).Select(x => { x.IsSelected = bSelected; return x; }).ToList();
             }

             // If no entry is selected, the dialog stays open after the message, so the caller
             // never gets true with an empty selection.
             var selectedList = this.ListRestoreFile.Where(x => x.IsSelected == true).Any();
             if (selectedList == false)
             {
                 MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select year."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
             }
             else
             {
                 this.DialogResult = true;
                 this.Close();
             }
         }

         private void btnCancel_Click(object sender, RoutedEventArgs e)
         {
             // Reports false to the caller, and the list flags are not touched on this path.
             this.DialogResult = false;
             this.Close();
         }

       
    }
}
