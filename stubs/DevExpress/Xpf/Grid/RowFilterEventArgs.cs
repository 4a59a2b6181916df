// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.RowFilterEventArgs, a row of the data
// source whose visibility under the filter the handler may change.
using System;

namespace DevExpress.Xpf.Grid
{
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRowIndex, bool visible)
        {
            ListSourceRowIndex = listSourceRowIndex;
            Visible = visible;
        }

        public int ListSourceRowIndex { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }
}
