/*
 * Shows zone rows in a DevExpress grid for the node currently selected in the main window's tree.
 * LoadUI rebuilds the column headers only when the system language code has changed since they
 * were last applied. It then reads the node type from the selected node's tag, chooses which
 * columns to show for that type, and loads rows for the main window's current device id and that
 * type. Double-clicking a data row selects the matching child node in the tree, which writes the
 * shared static MainWindow fields, and then replaces the work area with a freshly loaded device
 * panel.
 */
using Ingress.Door;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.UI;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System.ServiceModel;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlZone.xaml
    /// </summary>
    public partial class pnlZone : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set from slot 4 of the tree node's tag inside LoadUI; both SetGridVisibleColumns and
        /// LoadGridViewZone read it, so they give correct results only after LoadUI has assigned
        /// it.
        /// </summary>
        private string strNodeType;

        /// <summary>
        /// Holds the language code whose headers were last applied, so repeated LoadUI calls skip
        /// rebuilding headers until SystemSettings.LanguageCode changes.
        /// </summary>
        private string strLanguageCode;
        public pnlZone()
        {
            strNodeType = "";
            strLanguageCode = "";
            InitializeComponent();
        }

        public void LoadUI()
        {
            // Any failure here, such as a tag that is not an object array or has fewer than five
            // slots, is logged and the grid keeps its previous columns and rows.
            try
            {
                if(strLanguageCode != SystemSettings.LanguageCode )
                {
                    PopulateMultilangual();
                    // Recorded only after the headers are built, so if PopulateMultilangual
                    // throws, the next LoadUI tries again.
                    strLanguageCode = SystemSettings.LanguageCode;
                }

                object[] tvTag = (object[])MainWindow.tvTree.Tag;
                strNodeType = tvTag[4].ToString();
                SetGridVisibleColumns();
                LoadGridViewZone();
            }
            catch (Exception e)
            {
                AppLib.lib.clsFuncs.WriteErrorLog("Ingress.Door", "pnlZone", "LoadUI", e.Message);
            }
        }

        protected void SetGridVisibleColumns()
        {
            
            // Three cases: Building or Zone shows only the setting column; CurrentBoardingCheck
            // shows the eight status columns in a fixed order; any other type hides all nine
            // optional columns.
            if (strNodeType == "Building" || strNodeType == "Zone")
            {
                SettingInformation.Visible = true;
                TriggerCondition.Visible = false;
                InputAddress.Visible = false;
                OutputAddress.Visible = false;
                ActionType.Visible = false;
                BTriggerCondition.Visible = false;
                BInputAddress.Visible = false;
                BOutputAddress.Visible = false;
                BActionType.Visible = false;
                rowNo.VisibleIndex = 2;
            }
            else if (strNodeType == "CurrentBoardingCheck")
            {
                SettingInformation.Visible = false;
                TriggerCondition.Visible = true;
                InputAddress.Visible = true;
                OutputAddress.Visible = true;
                ActionType.Visible = true;
                BTriggerCondition.Visible = true;
                BInputAddress.Visible = true;
                BOutputAddress.Visible = true;
                BActionType.Visible = true;
                rowNo.VisibleIndex = 2;
                // The unprefixed group takes indexes 3 to 6 and the B group takes 7 to 10, right
                // after the row number at 2.
                TriggerCondition.VisibleIndex = 3;
                InputAddress.VisibleIndex = 4;
                OutputAddress.VisibleIndex = 5;
                ActionType.VisibleIndex = 6;
                BTriggerCondition.VisibleIndex = 7;
                BInputAddress.VisibleIndex = 8;
                BOutputAddress.VisibleIndex = 9;
                BActionType.VisibleIndex = 10;
            }
            else
            {
                // This branch leaves rowNo's index untouched, so it keeps whatever an earlier call
                // assigned.
                SettingInformation.Visible = false;
                TriggerCondition.Visible = false;
                InputAddress.Visible = false;
                OutputAddress.Visible = false;
                ActionType.Visible = false;
                BTriggerCondition.Visible = false;
                BInputAddress.Visible = false;
                BOutputAddress.Visible = false;
                BActionType.Visible = false;
            }
            return;
        }

        public void PopulateMultilangual()
        {
            // Column 0 takes a shared label, while the other headers come from translation
            // lookups.
            grdDevice.Columns[0].Header = AppLib.lib.clsLanguage.GridControl_No;
            this.Device.Header = AppLib.lib.clsFuncs.PopulateMultilangual("출입구역명");
            SettingInformation.Header = AppLib.lib.clsFuncs.PopulateMultilangual("출입구역명");
            string strBoadingCheck = AppLib.lib.clsFuncs.PopulateMultilangual("탑승 점검");
            string strPush = AppLib.lib.clsFuncs.PopulateMultilangual("누름");
            string strVerification = AppLib.lib.clsFuncs.PopulateMultilangual("점검");
            string strStatus = AppLib.lib.clsFuncs.PopulateMultilangual("상태");
            string strState = AppLib.lib.clsFuncs.PopulateMultilangual("상태");
            string strTime = AppLib.lib.clsFuncs.PopulateMultilangual("시간");
            // Each header joins a base text with a group name in parentheses, for example
            // verification plus boarding check; the B columns use the push group instead.
            TriggerCondition.Header = strVerification + "(" + strBoadingCheck + ")";
            InputAddress.Header = strStatus + "(" + strBoadingCheck + ")";
            OutputAddress.Header = strState + "(" + strBoadingCheck + ")";
            ActionType.Header = strTime + "(" + strBoadingCheck + ")";
            BTriggerCondition.Header = strVerification + "(" + strPush + ")";
            BInputAddress.Header = strStatus + "(" + strPush + ")";
            BOutputAddress.Header = strState + "(" + strPush + ")";
            BActionType.Header = strTime + "(" + strPush + ")";
        }

        protected void LoadGridViewZone()
        {
            // The row query depends on strNodeType, so this must run after the type is read in
            // LoadUI.
            grdDevice.ItemsSource= AppLib.lib.clsFuncs.GetGridViewZone(MainWindow.idDevice.ToString(), strNodeType);
            grdDevice.RefreshData();
        }

        private void grdDevice_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicks are ignored while the server configuration check reports true.
            if (MainWindow.IsServerConfigurationChange() == true)
            {
                return;
            }

            // Clicks outside any row give the invalid handle, and group rows hold no single
            // DeviceId, so both are skipped.
            int rowHandle = grdDevice.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle == DevExpress.Xpf.Grid.GridControl.InvalidRowHandle)
                return;

            if (grdDevice.IsGroupRowHandle(rowHandle))
                return;

            // Only the children of the current MainWindow.tvTree are searched. If none matches,
            // the shared node and device id stay as they were.
            SearchSelectedRowTreeNode(MainWindow.tvTree, AppLib.lib.clsCommon.ToInt( grdDevice.GetCellValue(rowHandle, "DeviceId").ToString()));
            pnlZoneDevice pnlDevice = new pnlZoneDevice();
            // LoadUI runs after the search, so the new panel reads the updated MainWindow node and
            // device id.
            pnlDevice.LoadUI();
            MainWindow.wkcContainer.Content = pnlDevice;
        }

        protected void SearchSelectedRowTreeNode(TreeViewItem tn, int idDevice)
        {
            foreach (TreeViewItem tnChild in tn.Items)
            {
                // Only direct children of the given node are searched, and only those whose tag
                // slot 3 marks a zone device; a matching id deeper in the tree is not found, and the
                // first match wins.
                if (((object[])tnChild.Tag)[3].ToString().Equals(ConstantVariable.DEVICE))
                {
                    if (((object[])tnChild.Tag)[0].ToString().Equals(idDevice.ToString()))
                    {
                        // Changes the node that later LoadUI calls read their tag from, and sets
                        // the device id used by LoadGridViewZone.
                        MainWindow.tvTree = tnChild;
                        MainWindow.idDevice = idDevice;
                        tnChild.IsSelected = true;
                        tnChild.BringIntoView();
                        return;
                    }
                }             
            }
        }

        /// <summary>
        /// No 컬럼 값 변경
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dce"></param>
        private void grdDevice_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs dce)
        {
            try
            {
                // Numbers rows by display position: row handle 0 shows 1 and handle 4 shows 5,
                // whatever the underlying data.
                if (dce.Column.FieldName == "No") dce.DisplayText = (dce.RowHandle + 1).ToString();
            }
            catch 
            {
            }
            
        }
    }
}
