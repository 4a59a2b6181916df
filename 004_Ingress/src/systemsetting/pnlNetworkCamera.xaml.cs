/*
 * A settings panel with two image buttons that glow while hovered and, when clicked, move the main
 * tree's selection to a matching child node. A click calls ShowPanelDetails with a fixed id. That
 * method searches the children of the shared MainWindow.selectedNode for the one whose Tag holds
 * that id, then selects it. LoadUI rewrites the label text only when the language setting has
 * changed since the last call.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Windows.Input;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlNetworkCamera.xaml
    /// </summary>
    public partial class pnlNetworkCamera : UserControl
    {
        /// <summary>
        /// Language code the labels were last filled for; LoadUI compares it with the current
        /// setting to skip repeat refreshes.
        /// </summary>
        private string LangCode = "";

        public pnlNetworkCamera()
        {
            InitializeComponent();

            // ********** MOUSE HOVER ANIMATION ON BUTTONS **********
            btnMilestone.MouseEnter += new MouseEventHandler(btn_MouseEnter);
            btnEpiCamera.MouseEnter += new MouseEventHandler(btn_MouseEnter);
            btnMilestone.MouseLeave += new MouseEventHandler(btn_MouseLeave);
            btnEpiCamera.MouseLeave += new MouseEventHandler(btn_MouseLeave);
            // ********** CLICK EVENT ON BUTTONS **********
            btnMilestone.MouseLeftButtonDown += new MouseButtonEventHandler(btnMilestone_MouseLeftButtonDown);
            btnEpiCamera.MouseLeftButtonDown += new MouseButtonEventHandler(btnEpiCamera_MouseLeftButtonDown);
        }


        protected void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // A zero shadow depth centres the shadow on the image, so it shows as a glow
                // rather than an offset shadow.
                DropShadowEffect bmpEffect = new DropShadowEffect();
                bmpEffect.ShadowDepth = 0;
                bmpEffect.Color = Colors.LightSkyBlue;
                bmpEffect.Opacity = 1;
                bmpEffect.BlurRadius = 12;

                // A sender that is not an Image gives null, and the exception from the next line
                // is swallowed by the catch.
                Image img = sender as Image;
                img.Effect = bmpEffect;
            }
            catch { }
        }


        protected void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Image img = sender as Image;
                img.Effect = null;
            }
            catch { }
        }

        protected void btnEpiCamera_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(15);
        }


        protected void btnMilestone_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowPanelDetails(14);
        }

        protected void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                foreach (TreeViewItem tvi in MainWindow.selectedNode.Items)
                {
                    // Each child's Tag is expected to be an object array holding the setting id
                    // first; ids are compared as strings, so 14 becomes "14".
                    string tag_systemsettingid = ((object[])tvi.Tag)[0].ToString();

                    if (tag_systemsettingid.Equals(systemsettingid.ToString()))
                    {
                        // The shared selectedNode moves to the match, and break stops at the first
                        // child with that id.
                        MainWindow.selectedNode = tvi;
                        tvi.IsSelected = true;
                        break;
                    }
                }
            }
            catch { }
        }

        public void LoadUI()
        {
            if (LangCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                // Recorded only after the labels are filled, so a later LoadUI with the same code
                // does nothing.
                LangCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
        }

        protected void PopulateMultilangual()
        {
            lblMilestone.Content = AppLib.lib.clsFuncs.PopulateMultilangual(643506);
            lblEpiCamera.Content = AppLib.lib.clsFuncs.PopulateMultilangual(643530);
        }
    }
}
