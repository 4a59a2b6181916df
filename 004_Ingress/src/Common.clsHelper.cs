using System.Windows.Media;

namespace Ingress
{
    partial class Common
    {
        /// <summary>
        /// The colour palettes of the settings screen by their stored IDs (the reverse of its
        /// GetDayTypeColorID and GetFalseLogColorID; 0 or an unknown ID: no colour) and the VMS
        /// language codes by the index of its language list.
        /// </summary>
        internal static class clsHelper
        {
            private static readonly SolidColorBrush[] DayTypeColors =
            {
                null, Brushes.DarkGray, Brushes.Violet, Brushes.Aqua, Brushes.Blue, Brushes.LightGreen, Brushes.Green, Brushes.Yellow, Brushes.Orange, Brushes.Red
            };

            private static readonly SolidColorBrush[] FalseLogColors =
            {
                null, Brushes.LightGray, Brushes.Violet, Brushes.Aqua, Brushes.LightBlue, Brushes.LightGreen, Brushes.LightYellow, Brushes.LightSalmon, Brushes.LightCoral
            };

            private static readonly string[] VMSLanguageCodes = { "en-US", "fr-FR", "it-IT", "zh-CN" };

            public static SolidColorBrush GetColor(string colorID)
            {
                return Pick(DayTypeColors, colorID);
            }

            public static SolidColorBrush GetColor2(string colorID)
            {
                return Pick(FalseLogColors, colorID);
            }

            public static string GetEnFrItSimplifiedChineseLanguageCode(int index)
            {
                return index >= 0 && index < VMSLanguageCodes.Length ? VMSLanguageCodes[index] : VMSLanguageCodes[0];
            }

            private static SolidColorBrush Pick(SolidColorBrush[] palette, string colorID)
            {
                int id = AppLib.lib.clsCommon.ToInt(colorID);
                return id > 0 && id < palette.Length ? palette[id] : null;
            }
        }
    }
}
