using System;
using System.Windows.Forms;

namespace Ingress.Access
{
    /// <summary>Runs a change of a Windows Forms control on the thread that owns it.</summary>
    public static class ControlRefresher
    {
        public static void RefresherCallback(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
