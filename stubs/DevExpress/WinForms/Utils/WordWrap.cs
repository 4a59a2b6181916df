// Stand-in for DevExpress Windows Forms (DevExpress.Utils.WordWrap).
namespace DevExpress.Utils
{
    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }
}
