// Stand-in for DevExpress Windows Forms (DevExpress.XtraBars.Alerter.AlertFormLoadEventArgs).
using System;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertFormLoadEventArgs : EventArgs
    {
        public AlertFormLoadEventArgs(AlertForm alertForm)
        {
            AlertForm = alertForm;
        }

        public AlertForm AlertForm { get; }

        public AlertButtonCollection Buttons
        {
            get { return AlertForm.Buttons; }
        }
    }
}
