/*
 * Exercises file-system helpers against a fresh temporary folder that holds a.pdf, b.txt and
 * sub/c.pdf, each containing the three bytes "abc". Dispose deletes that folder. xUnit creates a
 * new instance for every test, so no test sees another test's files. The collector tests go
 * through Collect, which turns results into sorted relative paths.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Dalbetec.Common;
using Dalbetec.IO;
using Dalbetec.Security.Cryptography;
using Xunit;

namespace Security.Tests.Libraries
{
    public class IOTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps concurrent instances from sharing or deleting each other's
        /// folders.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "sectests-" + Guid.NewGuid().ToString("N"));

        public IOTests()
        {
            Directory.CreateDirectory(Path.Combine(mDir, "sub"));
            foreach (var f in new[] { "a.pdf", "b.txt", Path.Combine("sub", "c.pdf") })
                File.WriteAllText(Path.Combine(mDir, f), "abc");
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void FileSizeConverterPicksTheUnitWithinItsBounds()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // The expected strings use en-US separators. The previous culture is restored in
            // finally so later work on this thread is unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var converter = new FileSizeConverter();
                // 1000 is below 1024, so it stays in bytes and keeps its group separator. 1536 /
                // 1024 = 1.5 gives "1.50 KB" with the default two decimals. 1234567 / 1048576 ≈
                // 1.177 rounds to "1.18 MB".
                Assert.Equal("1,000 B", converter.ToString(1000L));
                Assert.Equal("1.50 KB", converter.ToString(1536L));
                Assert.Equal("1.18 MB", converter.ToString(1234567L));
                Assert.Equal("0 B", converter.ToString(0L));

                converter.LowestPrefix = SizePrefix.Kilo;
                converter.NumberDecimalDigits = 1;
                Assert.Equal("1.0 KB", converter.ToString(100L));

                // Capping at Kilo keeps 5 × 1024 × 1024 = 5,242,880 bytes in kilobytes: 5,242,880
                // / 1024 = 5120. It is written with the space separator and the one decimal set
                // above.
                converter.HighestPrefix = SizePrefix.Kilo;
                converter.NumberGroupSeparator = " ";
                Assert.Equal("5 120.0 KB", converter.ToString(5L * 1024 * 1024));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        /// <summary>
        /// Each relative path is joined to mDir, and an empty string names mDir itself. The results
        /// lose the mDir prefix and its separator, get '/' separators and are sorted, so the
        /// expected arrays read the same on every platform.
        /// </summary>
        string[] Collect(FileCollector.Parameters parameters, params string[] paths)
        {
            parameters.AddSearchPath(paths.Select(p => Path.Combine(mDir, p)));
            return new FileCollector().Collect(parameters, null)
                .Select(f => f.Substring(mDir.Length + 1).Replace(Path.DirectorySeparatorChar, '/'))
                .OrderBy(f => f).ToArray();
        }

        [Fact]
        public void FileCollectorFiltersByPatternPredicateAndDepth()
        {
            // The second Parameters argument turns on descent into sub: with it sub/c.pdf is
            // found, without it only a.pdf is.
            Assert.Equal(new[] { "a.pdf", "sub/c.pdf" }, Collect(new FileCollector.Parameters(p => p.EndsWith(".pdf"), true, false), ""));
            Assert.Equal(new[] { "a.pdf" }, Collect(new FileCollector.Parameters(p => p.EndsWith(".pdf"), false, false), ""));
            // A string filter of "c.pdf" picks only the file in sub. A null string filter without
            // recursion takes every top-level file.
            Assert.Equal(new[] { "sub/c.pdf" }, Collect(new FileCollector.Parameters("c.pdf", true, false), ""));
            Assert.Equal(new[] { "a.pdf", "b.txt" }, Collect(new FileCollector.Parameters((string)null, false, false), ""));
            // A file given by itself is matched by a regular expression on its name; with no
            // filter it is added.
            Assert.Equal(new[] { "a.pdf" }, Collect(new FileCollector.Parameters("\\.pdf$", false, false), "a.pdf", "b.txt"));
            Assert.Equal(new[] { "a.pdf" }, Collect(new FileCollector.Parameters((string)null, false, false), "a.pdf"));
            // With the third flag set, a search path that does not exist raises an IOException.
            Assert.ThrowsAny<IOException>(() => Collect(new FileCollector.Parameters((string)null, false, true), "missing"));
        }

        [Fact]
        public void TempFileManagerNamesFilesInItsFolderAndClearsThem()
        {
            var manager = new TempFileManager(Path.Combine(mDir, "tmp"));
            Assert.True(Directory.Exists(Path.Combine(mDir, "tmp")));

            string random = manager.NewRandomFile("pre", "txt");
            Assert.Equal(Path.Combine(mDir, "tmp"), Path.GetDirectoryName(random));
            Assert.StartsWith("pre", Path.GetFileName(random));
            Assert.EndsWith(".txt", random);
            // Passing the extension with its dot must not produce "..": "txt" and ".txt" both end
            // in ".txt".
            Assert.DoesNotContain("..", manager.NewRandomFile("pre", ".txt"));
            Assert.EndsWith(".tmp", manager.NewRandomFile());

            Assert.Equal(Path.Combine(mDir, "tmp", "n.xml"), manager.NewFile("n.xml"));
            Assert.Throws<ArgumentException>(() => manager.NewFile(""));

            // ClearAll must delete the written file but leave the keep subfolder in place.
            File.WriteAllText(random, "x");
            Directory.CreateDirectory(Path.Combine(mDir, "tmp", "keep"));
            manager.ClearAll();
            Assert.False(File.Exists(random));
            Assert.True(Directory.Exists(Path.Combine(mDir, "tmp", "keep")));
        }

        [Fact]
        public void HashReadsTheFileWithTheNamedAlgorithm()
        {
            string path = Path.Combine(mDir, "b.txt");
            // b.txt holds "abc", so its digests are fixed. The SHA-256 result is compared with the
            // framework's own hash of the same bytes. The loop requires a non-empty digest for
            // every HashAlgorithms member.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", ConvertEx.ByteArrayToHexString(path.Hash(HashAlgorithms.SHA1)));
            Assert.Equal(SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes("abc")), new FileInfo(path).Hash(HashAlgorithms.SHA256));
            foreach (HashAlgorithms algorithm in Enum.GetValues(typeof(HashAlgorithms)))
                Assert.NotEmpty(FileInfoEx.Hash(path, algorithm));
        }
    }
}
