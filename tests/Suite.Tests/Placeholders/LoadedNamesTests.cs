/*
 * Checks that every image, icon and sound name written as a string literal in the compiled sources
 * of the two applications is listed in LoadedNames.txt. It then checks that the build output holds
 * each listed name where its entry says: as a file, as an embedded resource, or as a WPF resource
 * of an assembly. The solution root is found by walking up from the test's base folder. Each
 * project's built sources are its src files less the ones its project file removes, and an
 * assembly's resource paths come from its .g.resources stream. A second test checks that each
 * application's StartupUri names a page compiled into its assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Suite.Tests.Placeholders
{
    /// <summary>
    /// Every image, icon and sound name that the built sources of 003 and 004 hold is listed in
    /// LoadedNames.txt, and the build puts a placeholder where the list says its caller looks.
    /// </summary>
    public class LoadedNamesTests
    {
        /// <summary>
        /// Matches a double-quoted literal on one line that ends in one of these extensions, in any
        /// case, and captures the text inside the quotes.
        /// </summary>
        private static readonly Regex LoadedName = new Regex("\"([^\"\\r\\n]*\\.(?:png|ico|jpe?g|gif|bmp|tiff?|wav))\"", RegexOptions.IgnoreCase);

        private static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>The .cs and .xaml files under the part's src/ less those its project file removes.</summary>
        private static IEnumerable<string> BuiltSources(string root, string part, string project)
        {
            string folder = Path.Combine(root, part);
            // Compile and Page items with a Remove attribute name files the project leaves out.
            // Their paths are given forward slashes and made absolute so they compare equal to the
            // enumerated files.
            var removed = new HashSet<string>(XDocument.Load(Path.Combine(folder, project)).Descendants()
                .Where(e => (e.Name.LocalName == "Compile" || e.Name.LocalName == "Page") && e.Attribute("Remove") != null)
                .Select(e => Path.GetFullPath(Path.Combine(folder, e.Attribute("Remove").Value.Replace('\\', '/')))));
            return Directory.EnumerateFiles(Path.Combine(folder, "src"), "*", SearchOption.AllDirectories)
                .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml")) && !removed.Contains(Path.GetFullPath(f)));
        }

        /// <summary>The (unescaped) resource paths of the assembly's WPF resources.</summary>
        private static HashSet<string> PackPaths(string dir, string assembly)
        {
            string exe = Path.Combine(dir, assembly + ".exe");
            Assembly asm = Assembly.LoadFrom(File.Exists(exe) ? exe : Path.Combine(dir, assembly + ".dll"));
            // WPF stores an assembly's compiled pages and resource files under this stream with
            // escaped, lower-case keys. That is why keys are unescaped here and listed paths are
            // lowered before lookup.
            using (var reader = new ResourceReader(asm.GetManifestResourceStream(assembly + ".g.resources")))
                return new HashSet<string>(reader.Cast<DictionaryEntry>().Select(e => Uri.UnescapeDataString((string)e.Key)));
        }

        [Fact]
        public void EveryNameTheBuiltCodeLoadsHasItsPlaceholder()
        {
            string root = Root();
            // Each line that is neither blank nor starts with # is split on tabs: the name first,
            // then where the build puts it.
            List<string[]> list = File.ReadAllLines(Path.Combine(root, "tests/Suite.Tests/Placeholders/LoadedNames.txt"))
                .Where(l => l != "" && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
            var listed = new HashSet<string>(list.Select(p => p[0]));
            // Names found in either project's sources but absent from the list make the first
            // assert fail, each named once.
            var unlisted = BuiltSources(root, "004_Ingress", "Ingress.csproj").Concat(BuiltSources(root, "003_IngressCheckUpdates", "IngressCheckUpdates.csproj"))
                .SelectMany(f => LoadedName.Matches(File.ReadAllText(f)).Cast<Match>().Select(m => m.Groups[1].Value))
                .Where(n => !listed.Contains(n)).Distinct().ToList();
            Assert.Empty(unlisted);

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var packs = new Dictionary<string, HashSet<string>>();
            // Entries whose location starts with "-" are skipped. The rest read kind:path. The
            // kind file is looked for in the output folder, and embedded among Ingress.exe's
            // manifest names. Any other kind is an assembly name, whose WPF resources are loaded
            // once and cached in packs, so "Ingress:images/a.png" is looked up in Ingress's
            // resources.
            var missing = list.Where(p => !p[1].StartsWith("-")).Where(p =>
            {
                string kind = p[1].Substring(0, p[1].IndexOf(':')), path = p[1].Substring(kind.Length + 1);
                if (kind == "file") return !File.Exists(Path.Combine(dir, path));
                if (kind == "embedded") return !Assembly.LoadFrom(Path.Combine(dir, "Ingress.exe")).GetManifestResourceNames().Contains(path);
                if (!packs.ContainsKey(kind)) packs[kind] = PackPaths(dir, kind);
                return !packs[kind].Contains(path.ToLowerInvariant());
            }).Select(p => p[0] + " -> " + p[1]).ToList();
            Assert.Empty(missing);
        }

        [Theory]
        [InlineData("004_Ingress/src/App.xaml", "Ingress")]
        [InlineData("003_IngressCheckUpdates/src/IngressCheckUpdates/App.xaml", "IngressCheckUpdates")]
        public void TheStartupUriNamesACompiledPage(string app, string assembly)
        {
            string startup = XDocument.Load(Path.Combine(Root(), app)).Root.Attribute("StartupUri").Value;
            // The page is found by its compiled name, the lowered StartupUri with .xaml replaced
            // by .baml; for example MainWindow.xaml becomes mainwindow.baml.
            Assert.Contains(Regex.Replace(startup.ToLowerInvariant(), "\\.xaml$", ".baml"), PackPaths(AppDomain.CurrentDomain.BaseDirectory, assembly));
        }
    }
}
