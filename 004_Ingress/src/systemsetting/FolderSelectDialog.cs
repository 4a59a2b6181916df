using System;
using System.Windows.Forms;

namespace Ingress.Resources
{
    /// <summary>Asks for a folder (the backup path, the timing path, a USB drive, a payroll export): FileName holds the chosen folder.</summary>
    public class FolderSelectDialog
    {
        public string FileName { get; set; } = string.Empty;

        /// <summary>The folder the picker starts in when no folder has been chosen yet.</summary>
        public string InitialDirectory { get; set; } = string.Empty;

        /// <summary>Shows the folder picker over the given window handle (IntPtr.Zero: no owner); true when a folder was chosen.</summary>
        public bool ShowDialog(IntPtr hWndOwner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = FileName != string.Empty ? FileName : InitialDirectory })
            {
                DialogResult result = hWndOwner == IntPtr.Zero ? dialog.ShowDialog() : dialog.ShowDialog(new WindowHandle(hWndOwner));
                if (result != DialogResult.OK)
                    return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }

        private class WindowHandle : IWin32Window
        {
            public WindowHandle(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }
}
