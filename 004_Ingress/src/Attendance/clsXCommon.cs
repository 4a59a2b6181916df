using System.Windows.Input;
using DevExpress.Xpf.Editors;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>Input helpers of the schedule panels' time boxes.</summary>
    public static class clsXCommon
    {
        /// <summary>A click into the box focuses it with its text selected (the named handler kind is the box's edit on click).</summary>
        public static void GotFocusWhenClick(TextEdit txt, string handlerName)
        {
            if (txt == null) return;
            txt.PreviewMouseLeftButtonDown += (s, e) =>
            {
                if (txt.IsKeyboardFocusWithin) return;
                txt.Focus();
                clsFuncs.TextEditSelectAll(txt);
                e.Handled = true;
            };
        }

        /// <summary>Enter writes the typed time in the system's format and moves to the next box.</summary>
        public static void EnterKeyForNavigationTimeFormat(object sender, string key)
        {
            TextEdit txt = sender as TextEdit;
            if (txt == null || (key != "Return" && key != "Enter")) return;
            if (txt.Text.Trim() != string.Empty) txt.Text = clsFuncs.ProcessDateTimeFormat(txt.Text.Trim(), true);
            txt.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
