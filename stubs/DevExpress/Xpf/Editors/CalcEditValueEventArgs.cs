// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.CalcEditValueEventArgs): the value an editor is
// to show for a grid column, which the handler may replace.
using System;

namespace DevExpress.Xpf.Editors
{
    public class CalcEditValueEventArgs : EventArgs
    {
        public CalcEditValueEventArgs(object column, object value)
        {
            Column = column;
            Value = value;
        }

        public object Column { get; }

        public object Value { get; set; }
    }
}
