// Stand-in for DevExpress printing: DevExpress.XtraPrinting.TextExportMode, whether cells are written as text or values.
namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value,
        Text
    }
}
