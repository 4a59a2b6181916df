using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Suite.Tests.MainWindowStart
{
    /// <summary>
    /// The main window's ribbon as MainWindow.xaml builds it (WPF's classes don't load under Mono, so the
    /// markup is read): the groups that a device-tree click toggles, and the items the pages' code enables.
    /// </summary>
    public class RibbonTests
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void TheItemsAndGroupsTheCodeSetsTogetherSitOnTheirModulesPage()
        {
            string src = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(src, "Enterprise.sln"))) src = Path.GetDirectoryName(src);
            src = Path.Combine(src, "004_Ingress", "src");
            XElement[] named = XDocument.Load(Path.Combine(src, "MainWindow.xaml")).Descendants().Where(e => e.Attribute(X + "Name") != null).ToArray();
            Func<string, XElement> byName = n => named.Single(e => (string)e.Attribute(X + "Name") == n);
            Func<XElement, string> page = e => (string)e.Ancestors().First(a => a.Name.LocalName == "RibbonPage").Attribute(X + "Name");

            // The groups ShowDeviceZoneRibbonPageGroup shows and hides as one set on a device or zone node.
            string[] toggled = Regex.Matches(File.ReadAllText(Path.Combine(src, "MainWindow.9.xaml.cs")), @"(\w+)\.IsVisible = +!?isDeviceNode;")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(10, toggled.Length);
            Assert.All(toggled, g => Assert.Equal("pDevice", page(byName(g))));
            // Batch device update runs objDeviceManagement's panel, which the Device page's module creates.
            Assert.Equal("pDevice", page(byName("bbiDeviceBatchUpdate")));
            // The system settings items (their handlers run objSystemManagement's panels) stay on System Setting, in no toggled group.
            XElement[] system = named.Where(e => ((string)e.Attribute(X + "Name")).StartsWith("barItem_System_")).ToArray();
            Assert.Equal(17, system.Length);
            Assert.All(system, e => Assert.Equal("pSystemSetting", page(e)));
            Assert.All(system, e => Assert.DoesNotContain((string)e.Parent.Attribute(X + "Name"), toggled));
            // The monitoring tree's nodes (MainWindow.8, cases 41-45) set the barShow* options together: all on Monitoring.
            Assert.All(named.Where(e => ((string)e.Attribute(X + "Name")).StartsWith("barShow")), e => Assert.Equal("pReal", page(e)));
        }
    }
}
