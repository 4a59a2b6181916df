// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Controls.BorderStyles).
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple
    }
}
