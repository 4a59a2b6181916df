// Stand-in for DevExpress WPF: maps the docking XAML namespaces to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking/visualelements", "DevExpress.Xpf.Docking.VisualElements")]
