/*
 * Shows a sample or template image in a DevExpress window, choosing a bundled picture by roster
 * kind unless a path is supplied.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winRosterSample.xaml
    /// </summary>
    public partial class winRosterSample : DXWindow
    {
        public winRosterSample(bool isShiftRoster, string sURL)
        {
            InitializeComponent();
            this.Owner = General.owner;
            this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Templates, Samples and Guides");
            // Only an exact empty string selects a bundled image; a null sURL fails this test and
            // goes to the else branch.
            if (sURL == string.Empty)
            {
                if (isShiftRoster == false)
                    imgSample.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("Img/RosterTemplateSample.jpg", System.UriKind.Relative));
                else
                    imgSample.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("Img/shift_roster.jpg", System.UriKind.Relative));
            }
            else
            {
                // The supplied path is read as a relative URI, like the bundled images.
                imgSample.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(sURL, System.UriKind.Relative));
            }
        }
    }
}
