using System.Windows.Media;

namespace DTCLIB
{
    internal partial class clsCommon
    {
        /// <summary>The brush of a colour text ("#D6EAF8", "Red"), or of a day type colour ID that the settings page stores ("3"); throws on text that names no colour.</summary>
        public static SolidColorBrush ToColor(string color)
        {
            if (int.TryParse(color, out _)) return Ingress.Common.clsHelper.GetColor(color);
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        }

        public static SolidColorBrush ToBrush(string color)
        {
            return ToColor(color);
        }
    }
}
