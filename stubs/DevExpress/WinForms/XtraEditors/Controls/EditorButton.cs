// Stand-in for DevExpress Windows Forms (DevExpress.XtraEditors.Controls.EditorButton): a button of
// an editor, described by its kind.
namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }
}
