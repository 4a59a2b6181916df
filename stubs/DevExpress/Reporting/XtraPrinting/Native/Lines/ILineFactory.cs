// Stand-in for DevExpress printing: DevExpress.XtraPrinting.Native.Lines.ILineFactory, what makes the lines
// of an export options editor: one for an option property of an options object, with the values it may take
// (null for free input).
using System.ComponentModel;

namespace DevExpress.XtraPrinting.Native.Lines
{
    public interface ILineFactory
    {
        ILine CreateLine(PropertyDescriptor property, object options, object[] values);
    }
}
