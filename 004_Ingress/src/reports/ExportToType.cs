namespace Ingress.reports
{
    // The export families whose options a scheduled report's export sets.
    public enum ExportToType
    {
        PDF,
        Xls,
        Xlsx,
        MHT,
        RTF,
        CSV,
        Text,
        Image
    }
}
