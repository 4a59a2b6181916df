/*
 * Provides a settings panel with three image buttons that glow while the mouse is over them.
 * Clicking one moves the main window's settings tree to a child node chosen by a fixed setting id.
 * The search starts from MainWindow.selectedNode, so that field must point at this panel's parent
 * node when a click arrives. LoadUI puts the three labels into the current language and does
 * nothing when that language is already applied.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlEvents.xaml
    /// </summary>
    public partial class pnlEvents : UserControl
    {
        #region Variables
        /// <summary>
        /// Language code last applied to the labels; LoadUI compares it with
        /// SystemSettings.LanguageCode to decide whether to relabel.
        /// </summary>
        private string MultilangualState = "";
        #endregion Variables

        #region Properties

        #endregion Properties

        #region Constructors

        public pnlEvents()
        {
            InitializeComponent();

            /* mouse hover */
            btnAlarm.MouseEnter += btn_MouseEnter;
            btnEmail.MouseEnter += btn_MouseEnter;
            btnSound.MouseEnter += btn_MouseEnter;
            btnAlarm.MouseLeave += btn_MouseLeave;
            btnEmail.MouseLeave += btn_MouseLeave;
            btnSound.MouseLeave += btn_MouseLeave;

            /* show detail panel */
            btnAlarm.MouseLeftButtonDown += btnAlarm_MouseLeftButtonDown;
            // Each click handler maps its button to a fixed setting id: alarm 9, sound 10, e-mail
            // 11.
            btnEmail.MouseLeftButtonDown += btnEmail_MouseLeftButtonDown;
            btnSound.MouseLeftButtonDown += btnSound_MouseLeftButtonDown;
        }

        #endregion Constructors

        #region Methods

        protected void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // A new shadow is built on every hover; with ShadowDepth 0 the blur radius of 12
                // spreads evenly, giving a light blue halo around the image rather than an offset
                // shadow.
                DropShadowEffect myDropShadowEffect = new DropShadowEffect();
                myDropShadowEffect.ShadowDepth = 0;
                myDropShadowEffect.Color = Colors.LightSkyBlue;
                myDropShadowEffect.Opacity = 1;
                myDropShadowEffect.BlurRadius = 12;

                // Only Image senders get the effect; any other sender leaves btn null, and the
                // exception that follows is swallowed by the empty catch.
                Image btn = sender as Image;
                btn.Effect = myDropShadowEffect;
            }
            catch (System.Exception)
            {

            }
        }

        protected void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                Image btn = sender as Image;
                btn.Effect = null;
            }
            catch (System.Exception)
            {

            }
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

        /// <summary>
        /// Chooses the settings tree node whose Tag[0] matches the id and stores it in
        /// MainWindow.selectedNode. Later code such as the e-mail audit reads Tag[1] from that node,
        /// so the Tag layout must stay object[] with the key first.
        /// </summary>
        protected void ShowPanelDetails(int systemsettingid)
        {
            try
            {
                foreach (TreeViewItem ti in MainWindow.selectedNode.Items)
                {
                    // Tag is cast to object[] and its first item compared as text with the id, so
                    // 9 matches whether the key is stored as a number or a string; a child with
                    // another Tag shape throws and ends the search with the selection unchanged.
                    string itemKey = ((object[])ti.Tag)[0].ToString();
                    if (itemKey.Equals(systemsettingid.ToString()))
                    {
                        // The loop breaks at the first match, so with duplicate keys only the
                        // first child in tree order is chosen.
                        MainWindow.selectedNode = ti;
                        ti.IsSelected = true;
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Functions: Load UI based on language selected
        /// </summary>
        public void LoadUI()
        {
            if (MultilangualState != SystemSettings.LanguageCode)
            {
                this.PopulateMultilangual();
                MultilangualState = SystemSettings.LanguageCode;
            }
        }

        /// <summary>
        /// Populated Multilangual
        /// </summary>
        protected void PopulateMultilangual()
        {
            try
            {
                // A failure here is logged rather than swallowed, and any label set before the
                // failure keeps its new text.
                lblAlarm.Content = clsFuncs.PopulateMultilangual("EVENT PRIORITY");
                lblEmail.Content = clsFuncs.PopulateMultilangual("EMAIL NOTIFICATION");
                lblSound.Content = clsFuncs.PopulateMultilangual("SOUND");
            }
            catch (System.Exception o_Exc)
            {
                clsFuncs.WriteErrorLog("pnlEvents", "PopulateMultilangual", "Failed to populate multilangual", o_Exc.ToString());
            }
        }
        #endregion Methods


    }
}
