using System;
using System.Globalization;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;

namespace Ingress.Door
{
    public static class pnlCameraExtensions
    {
        /// <summary>The text cut to at most maxLength characters.</summary>
        public static string CropString(this string text, int maxLength)
        {
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        /// <summary>Shows the time of day of dt in the system's 12- or 24-hour form.</summary>
        public static void ProcessDateTime(this TextEdit txtTime, DateTime dt)
        {
            txtTime.Text = dt.ToString(SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
