// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertForm): a small window that
// shows one alert's caption and text.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertForm : Form
    {
        public AlertForm(AlertInfo info, AlertControl control)
        {
            Info = info;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 110);
            Text = info.Caption;
            Label text = new Label { Dock = DockStyle.Fill, Text = info.Text, Font = control.AppearanceText.Font ?? Font };
            Controls.Add(text);
            if (info.Image != null)
                Controls.Add(new PictureBox { Dock = DockStyle.Left, Image = info.Image, SizeMode = PictureBoxSizeMode.Zoom, Width = 64 });
        }

        public AlertInfo Info { get; }

        /// <summary>
        /// Buttons added here are never shown, unlike DevExpress, which draws them on the alert
        /// window.
        /// </summary>
        public AlertButtonCollection Buttons { get; } = new AlertButtonCollection();
    }
}
