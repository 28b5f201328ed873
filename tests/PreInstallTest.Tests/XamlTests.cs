using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace PreInstallTest.Tests
{
    // WPF does not run here, so these tests read the XAML and the code of src/ as text.
    public class XamlTests
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly XNamespace sys = "clr-namespace:System;assembly=mscorlib";

        /// <summary>
        /// Walks up from the test output folder to the first folder holding src/App.xaml. If no
        /// folder holds it, dir becomes null and the next FullName access throws.
        /// </summary>
        private static string srcFile(string name)
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "App.xaml")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", name);
        }

        [Fact]
        public void EveryLookedUpResourceIsDeclaredInAppXaml()
        {
            // Each FindResource("key") as Type in the windows' code, with the type it is cast to.
            var lookedUp = Directory.GetFiles(Path.GetDirectoryName(srcFile("App.xaml")), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"FindResource\(""([^""]+)""\)\s+as\s+(\w+)").Cast<Match>())
                .Select(m => (key: m.Groups[1].Value, type: m.Groups[2].Value))
                .Distinct().ToList();
            // Takes the root's single child element and keys that child's elements by x:Key.
            // Single throws unless the root has exactly one child element, and ToDictionary throws
            // on a duplicate key.
            var declared = XDocument.Load(srcFile("App.xaml")).Root.Elements().Single().Elements()
                .ToDictionary(e => (string)e.Attribute(x + "Key"));

            // A key dropped or renamed on either side leaves the two lists different.
            Assert.Equal(lookedUp.Select(l => l.key).OrderBy(k => k), declared.Keys.OrderBy(k => k));
            foreach (var (key, type) in lookedUp)
            {
                XElement resource = declared[key];
                // A Style cast must find a Style aimed at RichTextBox. Any other cast must be to
                // string and find a non-blank sys:String.
                if (type == "Style")
                {
                    Assert.Equal("Style", resource.Name.LocalName);
                    Assert.Equal("RichTextBox", (string)resource.Attribute("TargetType"));
                }
                else
                {
                    Assert.Equal("string", type);
                    Assert.Equal(sys + "String", resource.Name);
                    Assert.False(string.IsNullOrWhiteSpace(resource.Value));
                }
            }
        }

        [Fact]
        public void StartOpensMainWindowWhichStartsTheCheckOnceShown()
        {
            XElement app = XDocument.Load(srcFile("App.xaml")).Root;
            XElement main = XDocument.Load(srcFile((string)app.Attribute("StartupUri"))).Root;
            Assert.Equal("PreInstallTest.MainWindow", (string)main.Attribute(x + "Class"));

            // The ContentRendered handler calls startTest.
            string handler = (string)main.Attribute("ContentRendered");
            // [^}]* stops at the first closing brace, so a call placed after a nested block is
            // missed. With no match, Group 1 is empty and Contains fails.
            Match body = Regex.Match(File.ReadAllText(srcFile("MainWindow.xaml.cs")), @"void " + handler + @"\(object sender, EventArgs e\)\s*\{([^}]*)\}");
            Assert.Contains("startTest();", body.Groups[1].Value);
        }
    }
}
