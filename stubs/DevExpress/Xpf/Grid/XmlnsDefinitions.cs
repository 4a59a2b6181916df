// Stand-in for DevExpress WPF grid: maps the grid XAML namespaces whose types the suite's markup uses to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid/data", "DevExpress.Xpf.Data")]
