/*
 * Shows two image buttons that glow light sky blue while the pointer is over them and, when
 * clicked, move the main tree's selection to a child node of the current node. The Roles button
 * looks for a child whose tag id is 6 and the User button looks for id 7, with
 * MainWindow.selectedNode updated to match. LoadUI re-translates the two labels only when the
 * language setting differs from the one last applied.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSystemUser_Group.xaml
    /// </summary>
    public partial class pnlSystemUser_Group : UserControl
    {
        /// <summary>
        /// Language last applied to the labels, compared against SystemSettings.LanguageCode so
        /// LoadUI can skip re-translation when the setting has not changed.
        /// </summary>
        private string _LanguageCode = "";
        public pnlSystemUser_Group()
        {
            InitializeComponent();

            // Both buttons share one pair of hover handlers; the sender tells them which image to
            // change.
            btnRoles.MouseEnter += btn_MouseEnter;
            btnUser.MouseEnter += btn_MouseEnter;
            btnRoles.MouseLeave += btn_MouseLeave;
            btnUser.MouseLeave += btn_MouseLeave;
            btnRoles.MouseLeftButtonDown += btnRoles_MouseLeftButtonDown;
            btnUser.MouseLeftButtonDown += btnUser_MouseLeftButtonDown;
        }

        protected void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                DropShadowEffect dropShadow = new DropShadowEffect();
                // A zero shadow depth centres the shadow on the image instead of offsetting it, so
                // it shows as a 12-pixel halo around it.
                dropShadow.ShadowDepth = 0.0;
                dropShadow.Color = Colors.LightSkyBlue;
                dropShadow.Opacity = 1;
                dropShadow.BlurRadius = 12;
                // A sender that is not an Image leaves AButton null; the assignment then throws
                // into the empty catch and no effect is applied.
                Image AButton = sender as Image;
                AButton.Effect = dropShadow;

            }
            catch
            {
            }
        }
        protected void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Image AButton = sender as Image;
                // Removing the effect takes away the halo that btn_MouseEnter added.
                AButton.Effect = null;
            }
            catch
            {
            }
        }

        protected void btnRoles_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 6 is compared as text with element 0 of each child node's Tag.
            ShowPanelDetails(6);
        }
        protected void btnUser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(7);
        }

        protected void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                // Only direct children of the currently selected node are searched, and each Tag
                // must be an object[] whose element 0 is the id. For example, ShowPanelDetails(7)
                // compares "7" with each child's Tag[0].ToString() and selects the first match. If
                // nothing matches, the selection is left as it was; a null node or a Tag of
                // another type ends in the empty catch.
                foreach (TreeViewItem aTreeViewItem in MainWindow.selectedNode.Items)
                {
                    string name = ((object[])aTreeViewItem.Tag)[0].ToString();
                    if (name.Equals(systemsettingid.ToString()))
                    {
                        MainWindow.selectedNode = aTreeViewItem;
                        aTreeViewItem.IsSelected = true;
                        // Stops at the first match, so with duplicate ids only the earliest child
                        // is selected.
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        public void LoadUI()
        {
            // Labels are rebuilt only after a language change; repeated LoadUI calls in the same
            // language do nothing.
            if (_LanguageCode != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                _LanguageCode = SystemSettings.LanguageCode;
            }
        }

        protected void PopulateMultilangual()
        {
            try
            {
                lblRoles.Content = clsFuncs.PopulateMultilangual("User Roles");
                lblUser.Content = clsFuncs.PopulateMultilangual("User Management");
            }
            catch (Exception x)
            {
                clsFuncs.WriteErrorLog("pnlSystemUser_Group", "PopulateMultilangual()", "Initialize value in Multilangual Control", x.ToString());
            }
        }
    }
}
