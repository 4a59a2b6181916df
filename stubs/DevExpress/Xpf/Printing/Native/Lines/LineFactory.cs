// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.Native.Lines.LineFactory, makes the lines
// of the WPF export options editor.
using System.ComponentModel;
using DevExpress.XtraPrinting.Native.Lines;

namespace DevExpress.Xpf.Printing.Native.Lines
{
    public class LineFactory : ILineFactory
    {
        public ILine CreateLine(PropertyDescriptor property, object options, object[] values)
        {
            return new LineBase(property, options, values);
        }
    }
}
