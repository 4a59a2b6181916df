/*
 * Shows a checkable tree of schedules under one "All" root item. GenerateTreeView runs from the
 * constructor and reads the schedules through clsSQL.Sche_Get. It skips status 3 when ShowPayClass
 * is "0" and pre-checks a child when its ID appears in the table passed in. The root starts
 * checked only when the caller asks for select-all. Each item's Tag carries an object array laid
 * out as in the region comment. The preview mouse handlers map clicks on a CheckBox, image or item
 * back to the owning TreeViewItem and select it; left clicks on a CheckBox also pass the check
 * change to TreeViewHelpers.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winSche.xaml
    /// </summary>
    public partial class winSche : DXWindow
    {
        /// <summary>
        /// Rows of the schedules already chosen; only its ID column is read, to decide which
        /// children start checked.
        /// </summary>
        DataTable myDataTable = new DataTable();
        string mySchedule = string.Empty;
        /// <summary>
        /// Initial checked state of the root item.
        /// </summary>
        bool isSelectAllSche = false;

        public winSche(DataTable dTable, string sSche, bool isSelectAll)
        {
            InitializeComponent();
            DevExpress.Xpf.Core.ApplicationThemeHelper.SetApplicationThemeName(this);
            myDataTable = dTable;
            mySchedule = sSche;
            isSelectAllSche = isSelectAll;
            GenerateTreeView();
        }

        #region GenerateTreeView

        /*-------------------------------TreeView-------------------------
		ScheTreeView
		   ----> TreeViewItem								*All*
		            ----> TreeViewItem						one per schedule

										------------------------------
										Tag
										0		ID	
										1		Schedule Name	
										2		Schedule Description
										3		Status
		 -----------------------------------------------------------------						
						 */

        public void GenerateTreeView()
        {
            try
            {
                TreeViewItem item = new TreeViewItem();
                // The root's text comes from multilingual key AP91, and its checked state follows
                // isSelectAllSche rather than the children.
                item = TreeViewHelpers.ControlInvoker.getTreeViewItem(clsFuncs.PopulateMultilangual("AP91"), "Scheduleitem", true, isSelectAllSche);
                // ID 0 and status "*" set the root apart from real schedule rows.
                item.Tag = new object[] { 0, "", "", "*" };
                ScheTreeView.Items.Add(item);

                // The using block disposes the lookup table once the children are built.
                using (DataTable dt = clsSQL.Sche_Get())
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // When ShowPayClass is "0", schedules with status 3 are left out.
                            // winSchedule applies the same filter.
                            if (AppLib.IngressLib.SystemSettings.ShowPayClass == "0" && AppLib.lib.clsCommon.ToInt(row["Status"]) == 3)
                                continue;

                            TreeViewItem item2 = new TreeViewItem();
                            // Builds a filter such as "ID=7" for ID 7. Any match means that
                            // schedule is already chosen, so the child starts checked with the
                            // "DescDay" image key; otherwise it starts unchecked with "Day".
                            DataRow[] chkFixed = myDataTable.Select("ID=" + row["ID"]?.ToString());

                            if (chkFixed.Length != 0)
                                item2 = TreeViewHelpers.ControlInvoker.getTreeViewItem(row["Schedule"].ToString(), "DescDay", true, true);
                            else
                                item2 = TreeViewHelpers.ControlInvoker.getTreeViewItem(row["Schedule"].ToString(), "Day", true, false);

                            // Tag order is ID as int, name, rule description, then status text;
                            // code that reads Tag depends on these positions.
                            item2.Tag = new object[] { System.Convert.ToInt32(row["ID"]), row["Schedule"].ToString(), row["RuleDescription"].ToString(), row["Status"].ToString() };
                            item.Items.Add(item2);
                        }
                    }
                }

                // FindResource throws if the style key is missing; the catch below then leaves the
                // items already added, but unstyled and collapsed.
                item.ItemContainerStyle = this.FindResource("myIconExpanderItem") as Style;
                item.IsExpanded = true;
            }
            catch (Exception er)
            {
                // Any failure is logged with the method name and a fixed code, and the window
                // still opens with whatever items were added before it.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "GenerateTreeView", "210", er.ToString());
            }


        }

        private void initPopulateMultiLang()
        {
            // Sets the title and the two button captions from multilingual keys.
            this.Title = clsFuncs.PopulateMultilangual("WT87");
            btnOK.Content = clsFuncs.PopulateMultilangual("AP53");
            btnCancel.Content = clsFuncs.PopulateMultilangual("AP54");
        }

        //Catching TreeviewItem Selected Event
        private void ScheTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The preview event runs before the CheckBox toggles, so IsChecked below still
                // holds the state from before this click.
                if (e.Source is CheckBox)
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    // The walk expects the CheckBox inside a StackPanel that is the item's header.
                    // Any other layout leaves a null here, and the resulting exception is caught
                    // and logged.
                    TreeViewItem tvi = sp.Parent as TreeViewItem;

                    // A click on a box also selects its item.
                    tvi.IsSelected = true;

                    if (cb.IsChecked == true)
                    {
                        TreeViewHelpers.ControlInvoker.setNotSelected(tvi, false); //Unchecked SelectedItem
                        TreeViewHelpers.ControlInvoker.setSelectAllStatusActionEvent(tvi); //Set Item Checked If all checked
                    }
                    else
                    {
                        TreeViewHelpers.ControlInvoker.setNotSelected(tvi, true); //Checked SelectedItem
                        TreeViewHelpers.ControlInvoker.setSelectAllStatusActionEvent(tvi); //Set Item Checked If all checked
                    }
                }
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ScheTreeView_PreviewMouseLeftButtonDown", "340", er.ToString());
            }


        }

        private void ScheTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Right clicks only select the item under the pointer; check states are left
                // alone.
                if (e.Source is CheckBox) // When mouse right button changed
                {
                    CheckBox cb = e.Source as CheckBox;
                    StackPanel sp = cb.Parent as StackPanel;
                    TreeViewItem tvi = sp.Parent as TreeViewItem;

                    tvi.IsSelected = true;
                }
                else if (e.Source is TreeViewItem) // When mouse right button changed from one selected item to one of the childs
                {
                    TreeViewItem tviNew = e.Source as TreeViewItem;
                    tviNew.IsSelected = true;
                }
                else if (e.Source is Image) // When mouse right button clicked on image of child TreeviewItem
                {
                    // An image is traced back the same way as a CheckBox, through its StackPanel
                    // parent.
                    Image img = e.Source as Image;
                    StackPanel sps = img.Parent as StackPanel;
                    TreeViewItem tvis = sps.Parent as TreeViewItem;

                    tvis.IsSelected = true;
                }

            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ScheTreeView_PreviewMouseRightButtonDown", "450", er.ToString());
            }


        }

        //Catching TreeviewItem Selected Event ( end )
        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
