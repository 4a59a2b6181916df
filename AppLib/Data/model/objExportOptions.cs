namespace AppLib.Data.model
{
    public class objExportOptions
    {
        public string Application { get; set; }
        public string Author { get; set; }
        public string CharacterSet { get; set; }
        public string ConvertImageToJpeg { get; set; }
        public string DontEmbedFonts { get; set; }
        public string Encoding { get; set; }
        public string ExportHyperlinks { get; set; }
        public string ExportMode { get; set; }
        public string ExportWatermark { get; set; }
        public string ImageFormat { get; set; }
        public string ImageQuality { get; set; }
        public string Keywords { get; set; }
        public string PageBorderColor { get; set; }
        public string PageBorderWidth { get; set; }
        public string PageRange { get; set; }
        public string PasswordSecurity { get; set; }
        public bool PDFA2B { get; set; }
        public string QouteStringsWithSeparators { get; set; }
        public string RawDataMode { get; set; }
        public string RemoveCarriageReturn { get; set; }
        public string Resolution { get; set; }
        public string SheetName { get; set; }
        public string ShowGridline { get; set; }
        public string Subject { get; set; }
        public string TableLayout { get; set; }
        public string TextExportMode { get; set; }
        public string TextSeparator { get; set; }
        public string Title { get; set; }
    }
}
