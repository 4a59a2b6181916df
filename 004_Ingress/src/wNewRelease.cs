using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wNewRelease.xaml
    /// </summary>
    public partial class wNewRelease : DXWindow
    {
        private StringBuilder releaseNotesBuilder = new StringBuilder();
        public wNewRelease()
        {
            releaseNotesBuilder = new StringBuilder();
            try
            {
                this.InitializeComponent();
                WindowSetup.Apply(this);
                // IsCancel lets Escape trigger btnClose_Click, the only close route left once the
                // title-bar button is hidden.
                this.btnClose.IsCancel = true;
                this.Populate_Multilangual_Lables();
                this.display_notes();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Keys.nf5eyXe5OL941(), Keys.PF3Ow7wOsuimE4(), Keys.LCu0LZL9yhifV4(), ex.Message);
            }
        }
        private void Populate_Multilangual_Lables()
        {
            this.Title = clsFuncs.PopulateMultilangual(Keys.SCmpWN1au8x3x2());
            this.lblShow.Text = clsFuncs.PopulateMultilangual(Keys.HURKbX6tQQ8SU11());
            this.btnClose.Content = clsFuncs.PopulateMultilangual(Keys.JRE0JXBCvD5RS6());
        }

        private void display_notes()
        {
            // Splits on Environment.NewLine only, so a resource saved with bare "\n" endings comes
            // through as one line and the end marker is never matched.
            string[] releaseNotes = Ingress.Properties.Resources.ReleaseNote.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (var note in releaseNotes)
            {
                // Lines from the marker onward are not shown; with no marker the whole resource is
                // shown.
                if (note.Equals(Keys.DCf4WqSDV0gWs1()))
                {
                    break;
                }
                releaseNotesBuilder.AppendLine(note);
            }
            txtContent.Text = releaseNotesBuilder.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Keys.eQ8qKMRRRuIyG2(), Keys.YkTPyxtzt3SPp4(), Keys.TkAKwOkkbq1139(), ex.Message);
            }
        }

        private void dxLockScreenSendPassword_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The DXWindow title-bar close button is disabled and made fully transparent, so
                // the window can only be closed through btnClose or Escape; if the part is not
                // found, the failure is logged.
                Button btnClose = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
                btnClose.IsEnabled = false;
                btnClose.Opacity = 0;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Keys.guUO2rkaBdlAd0(), Keys.cv2Ok4k33XJ61(), Keys.PgHd9vdJx0rp61(), ex.Message);
            }
        }

        /// <summary>
        /// The choice is saved when the window closes by any route, not only through btnClose.
        /// </summary>
        private void wLockScreen_Closed(object sender, EventArgs e)
        {
            try
            {
                // A ticked box is saved as 2 and an unticked one as 1; a null IsChecked counts as
                // unticked.
                int checked_value = chkShow.IsChecked == true ? 2 : 1;
                Function.UpdateNewRelease(SystemSettings.SystemUserID.ToString(), checked_value);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(Keys.ExVwrCROyADlA0(), Keys.RdH6O3uTuasTV1(), Keys.JWJ3qAqzGCnvK2(), ex.Message);
            }
        }
    }
}
