// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ProcessNewValueEventHandler).
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);
}
