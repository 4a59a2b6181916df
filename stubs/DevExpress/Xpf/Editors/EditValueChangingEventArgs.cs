// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.EditValueChangingEventArgs): a change that a handler may cancel.
namespace DevExpress.Xpf.Editors
{
    public class EditValueChangingEventArgs : EditValueChangedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue) : base(oldValue, newValue)
        {
        }

        public bool IsCancel { get; set; }
    }
}
