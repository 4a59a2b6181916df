using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>Input placeholders of the time boxes.</summary>
    public static class MaskManager
    {
        /// <summary>An empty box shows the mask (e.g. "__:__") with the caret at its start.</summary>
        public static void ShowMask(TextEdit txtBox, string mask)
        {
            if (txtBox == null || !string.IsNullOrEmpty(txtBox.Text)) return;
            txtBox.Text = mask;
            txtBox.SelectionStart = 0;
        }
    }
}
