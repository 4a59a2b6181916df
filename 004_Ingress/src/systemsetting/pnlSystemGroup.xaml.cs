/*
 * A WPF panel that shows system-setting areas as image tiles and opens the matching setting in the
 * main window's tree when a tile is clicked. Hovering a tile gives it a glow, and leaving the tile
 * removes it. Each click handler passes a fixed numeric id to ShowPanelDetails, which finds the
 * tree item whose Tag starts with that id and selects it. When the settings flag IsTAFeatureOnly
 * is on, the constructor hides a subset of the tiles. LoadUI refreshes the tile captions only when
 * the system language code differs from the one last applied.
 */
using AppLib.Data;
using MjpegProcessor;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSystemGroup.xaml
    /// </summary>
    public partial class pnlSystemGroup : UserControl
    {
        /// <summary>
        /// The language code last applied to the captions. LoadUI compares it with the current
        /// system setting to decide whether the text must be rebuilt.
        /// </summary>
        string LanguageCode = "";
        public pnlSystemGroup()
        {
            // Any exception in the wiring or the flag check is swallowed here, so handlers after
            // the failing line are not attached.
            try
            {
                InitializeComponent();
                // Every tile shares one enter handler and one leave handler, which act on the
                // sender. A new tile therefore only needs these two lines to get the same hover
                // glow.
                btnSystemParam.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnDB.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnCustomFieldsManagement.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnReport.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnRoles.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnUser.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnEmail.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnAlarm.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnSound.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnMilestone.MouseEnter += new MouseEventHandler(btn_MouseEnter);
                btnEpiCamera.MouseEnter += new MouseEventHandler(btn_MouseEnter);

                btnSystemParam.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnDB.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnCustomFieldsManagement.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnReport.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnRoles.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnUser.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnEmail.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnAlarm.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnSound.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnMilestone.MouseLeave += new MouseEventHandler(btn_MouseLeave);
                btnEpiCamera.MouseLeave += new MouseEventHandler(btn_MouseLeave);

                // Each tile gets its own click handler, because each one maps to a different
                // setting id passed to ShowPanelDetails.
                btnSystemParam.MouseLeftButtonDown += new MouseButtonEventHandler(btnSystemParam_MouseLeftButtonDown);
                btnDB.MouseLeftButtonDown += new MouseButtonEventHandler(btnDB_MouseLeftButtonDown);
                btnCustomFieldsManagement.MouseLeftButtonDown += new MouseButtonEventHandler(btnCustomFieldsManagement_MouseLeftButtonDown);
                btnReport.MouseLeftButtonDown += new MouseButtonEventHandler(btnReport_MouseLeftButtonDown);
                btnRoles.MouseLeftButtonDown += new MouseButtonEventHandler(btnRoles_MouseLeftButtonDown);
                btnUser.MouseLeftButtonDown += new MouseButtonEventHandler(btnUser_MouseLeftButtonDown);
                btnEmail.MouseLeftButtonDown += new MouseButtonEventHandler(btnEmail_MouseLeftButtonDown);
                btnAlarm.MouseLeftButtonDown += new MouseButtonEventHandler(btnAlarm_MouseLeftButtonDown);
                btnSound.MouseLeftButtonDown += new MouseButtonEventHandler(btnSound_MouseLeftButtonDown);
                btnMilestone.MouseLeftButtonDown += new MouseButtonEventHandler(btnMilestone_MouseLeftButtonDown);
                btnEpiCamera.MouseLeftButtonDown += new MouseButtonEventHandler(btnEpiCamera_MouseLeftButtonDown);
                // Collapsed removes these tiles and their captions from the layout, so they take
                // no space and receive no mouse events. The remaining tiles stay wired as usual.
                if (AppLib.IngressLib.SystemSettings.IsTAFeatureOnly)
                {
                    btnAlarm.Visibility = Visibility.Collapsed;
                    btnEmail.Visibility = Visibility.Collapsed;
                    btnSound.Visibility = Visibility.Collapsed;
                    btnEpiCamera.Visibility = Visibility.Collapsed;
                    btnMilestone.Visibility = Visibility.Collapsed;
                    lblAlarm.Visibility = Visibility.Collapsed;
                    lblSound.Visibility = Visibility.Collapsed;
                    lblEmail.Visibility = Visibility.Collapsed;
                    lblEpiCamera.Visibility = Visibility.Collapsed;
                    lblMilestone.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }




        /// <summary>
        /// A fresh DropShadowEffect is built on each enter. A ShadowDepth of 0 keeps the shadow
        /// centred, so it shows as a light-blue glow of radius 12 around the whole image instead of
        /// an offset shadow. If the sender is not an Image, the as-cast yields null, the assignment
        /// throws, and the catch ignores it.
        /// </summary>
        protected void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                System.Windows.Media.Effects.DropShadowEffect df = new System.Windows.Media.Effects.DropShadowEffect();
                df.ShadowDepth = 0;
                df.Color = Colors.LightSkyBlue;
                df.Opacity = 1;
                df.BlurRadius = 12;
                Image b = sender as Image;
                b.Effect = df;
            }
            catch { }
        }



        /// <summary>
        /// Clears the effect set on enter, returning the tile to its plain look.
        /// </summary>
        protected void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Image b = sender as Image;
                b.Effect = null;
            }
            catch { }
        }

        /// <summary>
        /// Each click handler passes a fixed id that ShowPanelDetails compares as text with the
        /// first Tag element of a tree item. For example, btnDB passes 2, which matches an item
        /// whose Tag[0] is "2".
        /// </summary>
        protected void btnDB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(2);
        }
        protected void btnSystemParam_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(3);
        }
        protected void btnCustomFieldsManagement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(12);
        }
        protected void btnReport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(4);
        }
        protected void btnRoles_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(6);
        }
        protected void btnUser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(7);
        }
        protected void btnAlarm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(9);
        }
        protected void btnSound_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(10);
        }
        protected void btnEmail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(11);
        }
        protected void btnMilestone_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(14);
        }
        protected void btnEpiCamera_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(15);
        }

        /// <summary>
        /// Looks for the target only one or two levels below the current node. The four group items
        /// tagged clsSystemSetting.Main, .Loc, .ExportZone and .AccessRight are searched through
        /// their children. Any other item is matched on its own tag. Setting IsSelected lets the
        /// TreeView raise its usual selection change for the chosen item.
        /// </summary>
        protected void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                // Iterates the items of MainWindow.selectedNode, so the search depends on what that
                // field holds when a tile is clicked; it is reassigned to the selected item below.
                foreach (TreeViewItem item in MainWindow.selectedNode.Items)
                {
                    // Each child's Tag must be an object array with at least one element. A
                    // different Tag makes the cast or index throw, and the catch below then ends
                    // the whole search silently.
                    string itemTag = ((object[])item.Tag)[0].ToString();
                    if (itemTag == "clsSystemSetting.Main")
                    {
                        foreach (TreeViewItem item2 in item.Items)
                        {
                            // The id is turned into a string before comparing. For example, 12
                            // from the custom-fields tile must equal the text of Tag[0], "12".
                            if (((object[])item2.Tag)[0].ToString().Equals(systemsettingid.ToString()))
                            {
                                // Because selectedNode now points at this child, a later call to
                                // this method walks the child's own Items instead of the group
                                // list.
                                MainWindow.selectedNode = item2;
                                item2.IsSelected = true;
                                // This break leaves only the inner loop, so the outer loop goes on
                                // to test the remaining top-level items.
                                break;
                            }
                        }
                    }
                    else if (itemTag == "clsSystemSetting.Loc")
                    {
                        foreach (TreeViewItem item2 in item.Items)
                        {
                            if (((object[])item2.Tag)[0].ToString().Equals(systemsettingid.ToString()))
                            {
                                MainWindow.selectedNode = item2;
                                item2.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (itemTag == "clsSystemSetting.ExportZone")
                    {
                        foreach (TreeViewItem item2 in item.Items)
                        {
                            if (((object[])item2.Tag)[0].ToString().Equals(systemsettingid.ToString()))
                            {
                                MainWindow.selectedNode = item2;
                                item2.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (itemTag == "clsSystemSetting.AccessRight")
                    {
                        foreach (TreeViewItem item2 in item.Items)
                        {
                            if (((object[])item2.Tag)[0].ToString().Equals(systemsettingid.ToString()))
                            {
                                MainWindow.selectedNode = item2;
                                item2.IsSelected = true;
                                break;
                            }
                        }
                    }
                    else if (itemTag.Equals(systemsettingid.ToString()))
                    {
                        MainWindow.selectedNode = item;
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The stored code is updated only after the captions are rebuilt. PopulateMultilangual has
        /// no try block, so if it throws, the exception leaves LoadUI, the old code stays, and the
        /// next call tries again. Repeated calls with an unchanged language do no work.
        /// </summary>
        public void LoadUI()
        {
            if (LanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
        }

        /// <summary>
        /// Each caption is looked up through clsFuncs.PopulateMultilangual with an
        /// "&amp;&amp;&amp;"-prefixed key. Captions of tiles collapsed by IsTAFeatureOnly are still
        /// filled, so showing them again needs no extra text setup.
        /// </summary>
        protected void PopulateMultilangual()
        {
            lblDatabase.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&Database");
            lblUserRoles.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&Roles");
            lblUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&User");
            lblSystemParam.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&SystemParam");
            lblCompanyInfo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&CompanyInfo");
            lblCustomFieldsManagement.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&CustomFieldsManagement");
            lblAlarm.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&Alarm");
            lblEmail.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&EmailConfiguration");
            lblSound.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&SpeakerMotorSieren");
            lblMilestone.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&Push_Notification_Caption");
            lblEpiCamera.Text = AppLib.lib.clsFuncs.PopulateMultilangual("&&&EpiCameraType"); 
        }



    }
}
