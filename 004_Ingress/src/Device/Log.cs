using System;
using System.Windows.Forms;

namespace Ingress.User
{
    /// <summary>
    /// A log shown on a screen (Win_UploadTADevice hosts it in a WindowsFormsHost): each message
    /// is added as a line at the end. Messages may come from a worker thread.
    /// </summary>
    public class Log : TextBox
    {
        public Log(string name)
        {
            Name = name;
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Vertical;
            Dock = DockStyle.Fill;
        }

        public void WriteMessage(string sMessage)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(WriteMessage), sMessage);
                return;
            }
            AppendText(sMessage + Environment.NewLine);
        }
    }
}
