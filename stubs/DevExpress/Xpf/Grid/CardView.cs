// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.CardView, a GridControl view of one card a row.
namespace DevExpress.Xpf.Grid
{
    public class CardView : GridViewBase
    {
    }
}
