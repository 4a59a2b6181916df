// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertClickEventArgs).
using System;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertClickEventArgs : EventArgs
    {
        public AlertClickEventArgs(AlertInfo info, AlertForm alertForm)
        {
            Info = info;
            AlertForm = alertForm;
        }

        public AlertInfo Info { get; }

        public AlertForm AlertForm { get; }
    }
}
