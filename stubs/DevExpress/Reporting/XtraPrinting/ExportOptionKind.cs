// Stand-in for DevExpress printing: DevExpress.XtraPrinting.ExportOptionKind, an export option that an options editor can hide.
namespace DevExpress.XtraPrinting
{
    public enum ExportOptionKind
    {
        PdfPasswordSecurity
    }
}
