using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace Ingress.Access
{
    /// <summary>On the 12-hour clock, the A and P keys set the morning or afternoon part of the time box that has the focus.</summary>
    public class SelectNextList
    {
        public void CheckAndSelectNextList(string key, object sender)
        {
            if (!(Keyboard.FocusedElement is System.Windows.DependencyObject focused))
                return;
            TextEdit edit = focused as TextEdit ?? System.Windows.Media.VisualTreeHelper.GetParent(focused) as TextEdit;
            if (edit == null || edit.Text == null)
                return;
            string text = edit.Text.Replace("AM", string.Empty).Replace("PM", string.Empty).TrimEnd();
            if (key == Key.A.ToString())
                edit.Text = text + " AM";
            else if (key == Key.P.ToString())
                edit.Text = text + " PM";
        }
    }
}
