using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using PELTELOR.ElreVia.Utilities;
using Xunit;

namespace Tests
{
    public class ElreViaUtilitiesTests
    {
        static IList<char> K(string s) => s.ToCharArray();

        static string S(IList<char> key) => new string(key.ToArray());

        static Trie<char, int> Make(params string[] keys)
        {
            var trie = new Trie<char, int>();
            for (int i = 0; i < keys.Length; i++)
                trie.Add(K(keys[i]), i);
            return trie;
        }

        static string Walk(Trie<char, int> trie) =>
            string.Concat(trie.GetWalk().Select(e => e.KindOf == TrieWalkStep.Down ? e.Compo.ToString()
                : e.KindOf == TrieWalkStep.Up ? "^" : "(" + e.Data + ")"));

        [Fact]
        public void Trie_AddsFindsAndRemovesSequences()
        {
            Trie<char, int> trie = Make("ab", "abcd", "b");
            Assert.Equal(3, trie.Count);
            Assert.Equal(1, trie[K("abcd")]);
            Assert.False(trie.ContainsKey(K("abc")));
            Assert.Throws<ArgumentException>(() => trie.Add(K("ab"), 9));
            trie[K("abc")] = 7;
            trie[K("ab")] = 8;
            Assert.Equal(new[] { "ab:8", "abc:7", "abcd:1", "b:2" }, trie.Select(kv => S(kv.Key) + ":" + kv.Value));
            Assert.True(trie.Remove(K("abc")));
            Assert.False(trie.Remove(K("abc")));
            Assert.Equal(3, trie.Count);
        }

        [Fact]
        public void Trie_PrefixLookup()
        {
            Trie<char, int> trie = Make("ab", "abcd", "b");
            Assert.True(trie.ContainsPrefix(K("abc")));
            Assert.True(trie.ContainsPrefix(K("ab")));
            Assert.False(trie.ContainsPrefix(K("a")));
            Assert.False(trie.ContainsPrefix(K("c")));
            Assert.Equal(new[] { "ab", "abcd" }, trie.Prefixes(K("abcdef")).Select(n => S(n.GetSequence())));
            Assert.Empty(trie.Prefixes(K("a")));
        }

        [Fact]
        public void Trie_RemovePrunesTheEmptyBranch()
        {
            Trie<char, int> trie = Make("ab", "abcd");
            Assert.Equal("ab(0)cd(1)^^^^", Walk(trie));
            trie.Remove(K("abcd"));
            Assert.Equal("ab(0)^^", Walk(trie));
            trie.Remove(K("ab"));
            Assert.Equal("", Walk(trie));
            Assert.False(trie.ContainsPrefix(K("abcd")));
        }

        [Fact]
        public void Trie_WalkGoesDepthFirstInComparerOrder()
        {
            Trie<char, int> trie = Make("b", "a", "ab", "");
            Assert.Equal("(3)a(1)b(2)^^b(0)^", Walk(trie));
            var reversed = new Trie<char, int>((x, y) => y.CompareTo(x));
            foreach (var kv in trie)
                reversed.Add(kv);
            Assert.Equal(new[] { "", "b", "a", "ab" }, reversed.Keys.Select(S));
        }

        [Fact]
        public void Trie_AddSuffixesUndoesItselfOnDuplicate()
        {
            Trie<char, int> trie = Make("ab");
            var suffixes = new[] { new Pair<IList<char>, int>(K("x"), 5), new Pair<IList<char>, int>(K("b"), 6) };
            Assert.Throws<ArgumentException>(() => trie.AddSuffixes(K("a"), suffixes));
            Assert.Equal(new[] { "ab" }, trie.Keys.Select(S));
            Assert.Equal("ab(0)^^", Walk(trie));

            trie.AddSuffixes(K("a"), suffixes.Take(1));
            Assert.Equal(5, trie[K("ax")]);
        }

        [Fact]
        public void Trie_ExtractSubtrieMovesThePrefixBranch()
        {
            Trie<char, int> trie = Make("ab", "abc", "ac", "b");
            Trie<char, int> sub = trie.ExtractSubtrie(K("ab"));
            Assert.Equal(new[] { "ab", "abc" }, sub.Keys.Select(S));
            Assert.Equal(new[] { "ac", "b" }, trie.Keys.Select(S));
            Assert.Equal(0, trie.ExtractSubtrie(K("zz")).Count);
            Trie<char, int> all = trie.ExtractSubtrie(K(""));
            Assert.Equal(2, all.Count);
            Assert.Equal(0, trie.Count);
        }

        [Fact]
        public void LongPathDirectory_CreateDirectoryOfABareNameOrARootGetsAsFarAsKernel32()
        {
            // kernel32 is absent under Mono, where these tests run: the call must fail there, not
            // on the parent folder that the path names.
            foreach (string path in new[] { "fresh", Path.GetPathRoot(Path.GetTempPath()) })
            {
                Exception e = Record.Exception(() => LongPathDirectory.CreateDirectory(path));
                Assert.True(e is DllNotFoundException || e is EntryPointNotFoundException, path + ": " + e);
            }
        }

        static readonly string Build = Path.GetDirectoryName(new Uri(typeof(ElreViaUtilitiesTests).Assembly.CodeBase).LocalPath);
        static readonly string Configuration = Directory.GetParent(Build).Name;

        static string HelperOutput(string project, string file) =>
            Path.GetFullPath(Path.Combine(Build, "..", "..", "..", "ElreViaInstaller", project, "bin", Configuration, "net48", file));

        /// <summary>Runs the installer host under Mono as its installer would, with the given arguments.</summary>
        static int RunHost(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + HelperOutput("Host", "InstallerHost.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetTempPath()
            };
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "elrevia-installer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void InstallerHost_WritesThePlugInReport()
        {
            string folder = NewFolder();
            string plugIn = Path.Combine(folder, "InstallerPlugIn.dll");
            File.Copy(HelperOutput("PlugIn", "InstallerPlugIn.dll"), plugIn);
            string report = Path.Combine(folder, "report.xml");

            Assert.Equal(0, RunHost(plugIn, report, Path.Combine(folder, "error.txt")));

            var xml = new XmlDocument();
            xml.Load(report);
            XmlElement info = xml.DocumentElement;
            Assert.Equal("PlugInInformation", info.Name);
            Assert.Equal("InstallerPlugIn, Version=1.2.3.4, Culture=neutral, PublicKeyToken=null", info["AssemblyName"].InnerText);
            Assert.Equal(plugIn, info["CodeBase"].InnerText);
            Assert.Equal("Sample plug-in", info["Title"].InnerText);
            Assert.Equal("Sample company", info["Company"].InnerText);
            Assert.Equal("6f1c2d3e-0000-4000-8000-000000000001", info["Name"]["Guid"].InnerText);
            Assert.Equal("1.2.3.4", info["Name"]["Version"].InnerText);
            // Only the type that carries a type GUID is reported, with its interfaces.
            XmlNodeList types = info.SelectNodes("TypeInfos/TypeInformation");
            Assert.Equal(1, types.Count);
            Assert.Equal("InstallerPlugIn.SamplePlugIn", types[0]["TypeName"].InnerText);
            Assert.Equal("6f1c2d3e-0000-4000-8000-000000000002", types[0]["TypeGuid"].InnerText);
            Assert.Equal("System.IDisposable", types[0].SelectSingleNode("ItfTypes/ItfType").InnerText);
            // Only framework assemblies are referenced: no interface or GAC components, nothing failed.
            Assert.Empty(info["InterfaceComponents"].ChildNodes.Cast<XmlNode>());
            Assert.Empty(info["FailedDependencies"].ChildNodes.Cast<XmlNode>());
            // A related file that is neither there nor optional is an error in the log.
            XmlElement entry = (XmlElement)info.SelectSingleNode("LogEntries/LogEntry");
            Assert.Equal("Error", entry.GetAttribute("type"));
            Assert.Contains("the reference 'PlugIn.txt' was not found", entry.InnerText);
            Assert.False(File.Exists(Path.Combine(folder, "error.txt")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void InstallerHost_FailsWithoutSubjectOrWithABadImage()
        {
            Assert.Equal(1, RunHost());

            string folder = NewFolder();
            string bad = Path.Combine(folder, "Bad.dll");
            File.WriteAllText(bad, "no assembly");
            string error = Path.Combine(folder, "error.txt");
            Assert.Equal(2, RunHost(bad, Path.Combine(folder, "report.xml"), error));
            Assert.StartsWith("BIFE|", File.ReadAllText(error));
            Assert.False(File.Exists(Path.Combine(folder, "report.xml")));
            Directory.Delete(folder, true);
        }
    }
}
