/*
 * A plain settable record of document export options: metadata (title, author, subject, keywords)
 * and image, page border, text and sheet settings. It has no logic and no defaults, so strings
 * start as null and flags as false. Callers set what the chosen format needs.
 */
namespace AppLib.Data.model
{
    public class objExportOptions
    {
        public string Application { get; set; }
        public string Author { get; set; }
        public string CharacterSet { get; set; }
        public bool ConvertImageToJpeg { get; set; }
        /// <summary>
        /// DontEmbedFonts, ImageQuality, Resolution and PageBorderWidth are held as text rather
        /// than numbers or flags, so callers convert them before use.
        /// </summary>
        public string DontEmbedFonts { get; set; }
        public string Encoding { get; set; }
        public bool ExportHyperlinks { get; set; }
        public string ExportMode { get; set; }
        public bool ExportWatermark { get; set; }
        public string ImageFormat { get; set; }
        public string ImageQuality { get; set; }
        public string Keywords { get; set; }
        public string PageBorderColor { get; set; }
        public string PageBorderWidth { get; set; }
        public string PageRange { get; set; }
        public string PasswordSecurity { get; set; }
        public bool PDFA2B { get; set; }
        public bool QouteStringsWithSeparators { get; set; }
        public bool RawDataMode { get; set; }
        public bool RemoveCarriageReturn { get; set; }
        public string Resolution { get; set; }
        public string SheetName { get; set; }
        public bool ShowGridline { get; set; }
        public string Subject { get; set; }
        public bool TableLayout { get; set; }
        public string TextExportMode { get; set; }
        public string TextSeparator { get; set; }
        public string Title { get; set; }
    }
}
