// Stand-in for DevExpress WPF charts: maps the charts XAML namespace that the suite's markup uses to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
