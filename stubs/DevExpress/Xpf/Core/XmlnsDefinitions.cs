// Stand-in for DevExpress WPF: maps the XAML namespaces that the suite's markup uses to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
