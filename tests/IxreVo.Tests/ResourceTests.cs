using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace IxreVo.Tests
{
    /// <summary>
    /// Checks the built IxreVo.exe against the names that its sources load: the installer that
    /// MainWindow extracts.
    /// </summary>
    public class ResourceTests
    {
        static readonly Assembly App = typeof(GaltaRia.Alririo_ReadWriteRegistry).Assembly;
        static readonly string Src = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "src"));

        static string[] Matches(string sourceFile, string pattern)
        {
            string text = File.ReadAllText(Path.Combine(Src, sourceFile));
            return Regex.Matches(text, pattern).Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();
        }

        [Fact]
        public void App_EmbedsTheInstallerUnderTheNameMainWindowExtracts()
        {
            string name = Matches(Path.Combine("IxreVo", "MainWindow.xaml.cs"), "g_strEmbeddedResource = \"([^\"]+)\"").Single();

            using (Stream stream = App.GetManifestResourceStream(name))
            {
                Assert.NotNull(stream);
                Assert.True(stream.Length > 0);
            }
        }
    }
}
