/*
 * Shows three image buttons that each lead to a visitor settings page in the main window's tree.
 * Hovering an image gives it a light sky blue glow, and leaving removes it. A click passes a fixed
 * id to ShowPanelDetails, which selects the matching child of MainWindow.selectedNode. LoadUI
 * refreshes the label texts only when the language code has changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlVisitorManagement.xaml
    /// </summary>
    public partial class pnlVisitorManagement : UserControl
    {
        /// <summary>
        /// Language code the labels currently show; LoadUI compares against it to avoid
        /// repopulating.
        /// </summary>
        string uCode = string.Empty;

        public pnlVisitorManagement()
        {
            InitializeComponent();

            // All three images share the same hover handlers, which act on the sender, so only the
            // image under the pointer glows.
            btnVisitorRole.MouseEnter += btn_MouseEnter;
            btnVisitorVehicle.MouseEnter += btn_MouseEnter;
            btnVisitorLicenseInformation.MouseEnter += btn_MouseEnter;
            btnVisitorRole.MouseLeave += btn_MouseLeave;
            btnVisitorVehicle.MouseLeave += btn_MouseLeave;
            btnVisitorLicenseInformation.MouseLeave += btn_MouseLeave;
            btnVisitorRole.MouseLeftButtonDown += btnVisitorRole_MouseLeftButtonDown;
            btnVisitorVehicle.MouseLeftButtonDown += btnVisitorVehicle_MouseLeftButtonDown;
            btnVisitorLicenseInformation.MouseLeftButtonDown += btnVisitorLicenseInformation_MouseLeftButtonDown;
        }

        public void LoadUI()
        {
            // uCode is set after populating, so repeated calls with an unchanged language do
            // nothing.
            if (uCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                uCode = SystemSettings.LanguageCode;
            }
        }

        protected void PopulateMultilangual()
        {
            lblVisitorRole.Text = clsFuncs.PopulateMultilangual("Ingress.VisitorRole");
            lblVisitorVehicle.Text = clsFuncs.PopulateMultilangual("Ingress.VisitorVehicle");
            lblVisitorLicense.Text = clsFuncs.PopulateMultilangual("Ingress.VisitorLicenseInformation");
        }

        protected void btn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                DropShadowEffect effect = new DropShadowEffect();
                // A depth of 0 centres the shadow, producing an even glow of radius 12 rather than
                // an offset shadow.
                effect.ShadowDepth = 0;
                effect.Color = Colors.LightSkyBlue;
                effect.Opacity = 1;
                effect.BlurRadius = 12;

                Image img = sender as Image;
                img.Effect = effect;
            }
            catch { }
        }

        protected void btn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                Image img = sender as Image;
                // Removes the glow added in btn_MouseEnter.
                img.Effect = null;
            }
            catch { }
        }

        protected void btnVisitorRole_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The id is matched against the first Tag element of each child node in
            // ShowPanelDetails.
            ShowPanelDetails(17);
        }

        protected void btnVisitorVehicle_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ShowPanelDetails(18);
        }

        protected void btnVisitorLicenseInformation_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ShowPanelDetails(19);
        }

        protected void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                // Only direct children of the selected node are searched. For example, 18 selects
                // the first child whose Tag[0] has the string form "18", and then the loop stops.
                // Comparing string forms lets Tag[0] hold either a number or a string.
                foreach (TreeViewItem item in MainWindow.selectedNode.Items)
                {
                    var tagItem = (object[])item.Tag;
                    string systemsettingID = tagItem[0].ToString();
                    if (systemsettingID.Equals(systemsettingid.ToString()))
                    {
                        MainWindow.selectedNode = item;
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch { }
        }
    }
}
