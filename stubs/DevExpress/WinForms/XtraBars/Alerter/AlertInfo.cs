// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertInfo): the caption, text
// and image of one alert.
using System.Drawing;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertInfo
    {
        public AlertInfo()
        {
        }

        public AlertInfo(string caption, string text) : this(caption, text, null)
        {
        }

        public AlertInfo(string caption, string text, Image image)
        {
            Caption = caption;
            Text = text;
            Image = image;
        }

        public string Caption { get; set; }

        public string Text { get; set; }

        public Image Image { get; set; }
    }
}
