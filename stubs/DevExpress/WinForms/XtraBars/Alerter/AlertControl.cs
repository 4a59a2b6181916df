// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertControl): shows alerts as
// small windows in a corner of the screen, each closing itself after AutoFormDelay milliseconds.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertControl : Component
    {
        public int FormMaxCount { get; set; }

        public int AutoFormDelay { get; set; } = 7000;

        public AlertFormShowingEffect FormShowingEffect { get; set; }

        public AlertFormLocation FormLocation { get; set; } = AlertFormLocation.BottomRight;

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public AppearanceObject AppearanceText { get; } = new AppearanceObject();

        public AppearanceObject AppearanceHotTrackedText { get; } = new AppearanceObject();

        public List<AlertForm> AlertFormList { get; } = new List<AlertForm>();

        public event AlertClickEventHandler AlertClick;

        public event AlertFormLoadEventHandler FormLoad;

        /// <summary>
        /// FormShowingEffect and the caption appearances are never used: the window simply appears,
        /// whereas DevExpress animates it as FormShowingEffect sets.
        /// </summary>
        public void Show(Form owner, AlertInfo info)
        {
            if (FormMaxCount > 0 && AlertFormList.Count >= FormMaxCount)
                AlertFormList[0].Close();
            AlertForm form = new AlertForm(info, this);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            bool left = FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.BottomLeft;
            bool top = FormLocation == AlertFormLocation.TopLeft || FormLocation == AlertFormLocation.TopRight;
            form.Location = new Point(left ? area.Left : area.Right - form.Width, top ? area.Top : area.Bottom - form.Height);
            form.Controls[0].Click += (s, e) => AlertClick?.Invoke(this, new AlertClickEventArgs(info, form));
            Timer timer = new Timer { Interval = AutoFormDelay > 0 ? AutoFormDelay : 1 };
            timer.Tick += (s, e) => form.Close();
            form.FormClosed += (s, e) => { timer.Dispose(); AlertFormList.Remove(form); };
            FormLoad?.Invoke(this, new AlertFormLoadEventArgs(form));
            AlertFormList.Add(form);
            form.Show(owner);
            timer.Start();
        }
    }
}
