// Stand-in for DevExpress printing: DevExpress.XtraPrinting.Native.Lines.ILine, one editable line of an
// export options editor.
namespace DevExpress.XtraPrinting.Native.Lines
{
    public interface ILine
    {
    }
}
