using System.Globalization;

namespace Ingress.Door
{
    /// <summary>Text helpers of the time zone forms.</summary>
    public static class clsPublic
    {
        /// <summary>
        /// A time text with the culture's morning and afternoon markers written as AM and PM, so
        /// that Convert.ToDateTime reads it in any language.
        /// </summary>
        public static string Convert_MA(string text)
        {
            DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
            if (!string.IsNullOrEmpty(info.AMDesignator))
                text = text.Replace(info.AMDesignator, "AM");
            if (!string.IsNullOrEmpty(info.PMDesignator))
                text = text.Replace(info.PMDesignator, "PM");
            return text;
        }
    }
}
