namespace AppLib
{
    /// <summary>
    /// The file format of time attendance exports.
    /// </summary>
    public enum TAExportFormat
    {
        Excel,
        PDF
    }
}
