// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.RowHandle, a row handle held as an object.
namespace DevExpress.Xpf.Grid
{
    public class RowHandle
    {
        public RowHandle(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
