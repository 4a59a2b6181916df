// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Controls.ButtonPredefines): the
// kinds of an editor's buttons.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Right,
        Left,
        Up,
        Down,
        Combo,
        Delete,
        Clear,
        OK,
        Minus,
        Search
    }
}
