using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// Hour and minute typing in a time box: after the two hour digits the separator is put in,
    /// so "0830" is typed as "08:30".
    /// </summary>
    public static class TimeInput
    {
        public static void ConvertToHourMinute(string key, object sender)
        {
            TextEdit box = sender as TextEdit;
            if (box == null || key == null) return;
            bool isDigit = (key.Length == 2 && key[0] == 'D' && char.IsDigit(key[1])) || (key.StartsWith("NumPad") && key.Length == 7);
            string text = box.Text ?? string.Empty;
            if (isDigit && text.Length == 2 && text.IndexOf(':') < 0)
            {
                box.Text = text + ":";
                box.SelectionStart = box.Text.Length;
            }
        }
    }
}
