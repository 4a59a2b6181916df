// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ProcessNewValueEventArgs): text typed into a
// list editor that matches none of its items.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(RoutedEvent routedEvent, string displayText) : base(routedEvent)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; }
    }
}
