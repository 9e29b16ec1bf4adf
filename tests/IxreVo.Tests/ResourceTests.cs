/*
 * Reads resource names straight from the source files with regular expressions and checks them
 * against the built assembly. The installer name must resolve to a non-empty manifest stream. Each
 * language dictionary must be compiled into the WPF resources and must define exactly the keys
 * that the window binds.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace IxreVo.Tests
{
    /// <summary>
    /// Checks the built IxreVo.exe against the names that its sources load: the installer that
    /// MainWindow extracts and the dictionaries that ResourceHelper merges.
    /// </summary>
    public class ResourceTests
    {
        static readonly Assembly App = typeof(GaltaRia.Alririo_ReadWriteRegistry).Assembly;
        /// <summary>
        /// Goes five directories up from the test output folder to reach src, so the tests depend
        /// on that build layout.
        /// </summary>
        static readonly string Src = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src"));

        static string[] Matches(string sourceFile, string pattern)
        {
            string text = File.ReadAllText(Path.Combine(Src, sourceFile));
            // Returns the first capture group of each match with duplicates removed, so a name
            // used twice counts once.
            return Regex.Matches(text, pattern).Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();
        }

        [Fact]
        public void App_EmbedsTheInstallerUnderTheNameMainWindowExtracts()
        {
            // Single fails if the assignment is missing or appears more than once.
            string name = Matches(Path.Combine("IxreVo", "MainWindow.xaml.cs"), "g_strEmbeddedResource = \"([^\"]+)\"").Single();

            using (Stream stream = App.GetManifestResourceStream(name))
            {
                Assert.NotNull(stream);
                Assert.True(stream.Length > 0);
            }
        }

        [Fact]
        public void App_CompilesEveryDictionaryResourceHelperLoads_EachWithEveryKeyTheWindowReads()
        {
            // The four backslashes in this verbatim pattern match the escaped pair inside a C#
            // literal, so Language\\de.xaml yields de.
            string[] languages = Matches(Path.Combine("Resource_Helper", "ResourceHelper.cs"), @"Language\\\\([\w-]+)\.xaml");
            string[] keys = Matches(Path.Combine("IxreVo", "MainWindow.xaml"), @"\{DynamicResource (\w+)\}");
            // Fixed counts make the test fail when a language or key is added or removed, or when
            // a pattern stops matching.
            Assert.Equal(29, languages.Length);
            Assert.Equal(6, keys.Length);

            string[] baml;
            using (ResourceReader reader = new ResourceReader(App.GetManifestResourceStream("IxreVo.g.resources")))
            {
                baml = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
            }

            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            foreach (string language in languages)
            {
                // WPF stores compiled XAML under lowercased paths, so the name is lowercased
                // before the lookup.
                Assert.Contains("language/" + language.ToLowerInvariant() + ".baml", baml);
                XDocument dictionary = XDocument.Load(Path.Combine(Src, "IxreVo", "Language", language + ".xaml"));
                // Comparing the sorted lists requires the same keys with none missing and none
                // extra; an element without x:Key gives null and fails.
                Assert.Equal(keys.OrderBy(k => k), dictionary.Root.Elements().Select(e => (string)e.Attribute(x + "Key")).OrderBy(k => k));
            }
        }
    }
}
