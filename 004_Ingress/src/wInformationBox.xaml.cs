/*
 * Shows a message in a DXWindow with a blank title; callers set the text through the write-only
 * ContentMessage, which goes straight into textBlock1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wInformationBox.xaml
    /// </summary>
    public partial class wInformationBox : DevExpress.Xpf.Core.DXWindow
    {
        public wInformationBox()
        {
            InitializeComponent();
            this.Title = "";

            Utilities.UIUtility.FixChildElementIssues(this);
        }

        public string ContentMessage
        {
            set
            {
                this.textBlock1.Text = value;
            }
        }
    }
}
