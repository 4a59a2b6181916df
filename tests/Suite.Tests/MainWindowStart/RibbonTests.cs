using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Suite.Tests.MainWindowStart
{
    /// <summary>
    /// The main window's ribbon as the DevExpress stand-in's theme lays it out (WPF's classes don't load
    /// under Mono, so the template is read): a press on a page header selects the page
    /// (RibbonPageHeader, on the preview) and must go on to MainWindow.xaml's Mouse.MouseDown handler
    /// on the ribbon, pSystemSetting_MouseDown, which creates the page's module.
    /// </summary>
    public class RibbonTests
    {
        [Fact]
        public void APressOnAPageHeaderIsLeftUnhandledOnItsWayToTheRibbon()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Enterprise.sln"))) root = Path.GetDirectoryName(root);
            XElement template = XDocument.Load(Path.Combine(root, "stubs/DevExpress/Xpf/Themes/Generic.xaml")).Descendants()
                .Single(e => e.Name.LocalName == "ControlTemplate" && (string)e.Attribute("TargetType") == "{x:Type dxr:RibbonControl}");
            XElement header = template.Descendants().Single(e => e.Name.LocalName == "RibbonPageHeader");
            XElement headers = header.Ancestors().First(e => e.Name.LocalName == "ItemsControl");

            Assert.Equal("{Binding Pages, RelativeSource={RelativeSource TemplatedParent}}", (string)headers.Attribute("ItemsSource"));
            // From the header's caption up to the ribbon only elements that leave a left press unhandled
            // (no TabItem, Button or ListBoxItem, which mark it handled).
            Assert.Equal(new[] { "ContentPresenter" }, header.Elements().Select(e => e.Name.LocalName));
            Assert.Equal(new[] { "DataTemplate", "ItemsControl", "DockPanel" },
                header.Ancestors().TakeWhile(e => e != template).Select(e => e.Name.LocalName).Where(n => !n.Contains(".")));
            // The headers start right of the corner where pSystemSetting_MouseDown ignores a press (X < 50, Y < 50).
            Assert.Equal("50,0,0,0", (string)headers.Attribute("Margin"));
        }
    }
}
