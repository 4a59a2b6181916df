namespace AppLib
{
    /// <summary>The file types of the export save dialogs; the favourite one is the default export format.</summary>
    public enum ExportFormat
    {
        NONE,
        XLSX,
        XLS,
        PDF,
        CSV,
        TXT,
        HTML,
        RTF,
        MHT
    }
}
