/*
 * Tests how ResourceUnpacker makes archives, looks up entries and extracts by prefix. Each test
 * works in its own temporary folder: xUnit builds a new instance for every test and calls Dispose
 * afterwards, which deletes the folder with its contents.
 */
using System;
using System.IO;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class ResourceUnpackerTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each instance gets a distinct
        /// folder name.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "unpack-" + Guid.NewGuid().ToString("N"));

        public ResourceUnpackerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string MakeArchive()
        {
            string one = Path.Combine(dir, "one.txt");
            string two = Path.Combine(dir, "two.txt");
            File.WriteAllText(one, "first");
            File.WriteAllText(two, "second");
            string zip = Path.Combine(dir, "lib.jar");
            // Source files and entry names are paired by index. none.txt does not exist, yet the
            // call returns 0, and doc/two.txt is still found in the archive later.
            Assert.Equal(0, ResourceUnpacker.CreateArchive(zip, 2, new[] { one, Path.Combine(dir, "none.txt"), two }, new[] { "lib/one.txt", "x", "doc/two.txt" }));
            return zip;
        }

        [Fact]
        public void ExtractsAPrefixOnceUntilTheArchiveChanges()
        {
            string zip = MakeArchive();
            string target = Path.Combine(dir, "out");

            // Only entries under lib/ are extracted, with the prefix stripped: lib/one.txt lands
            // as one.txt and doc/two.txt is left out.
            Assert.Equal(0, ResourceUnpacker.CopyFromArchive(zip, target, "lib/", 0));
            Assert.Equal("first", File.ReadAllText(Path.Combine(target, "one.txt")));
            Assert.False(File.Exists(Path.Combine(target, "two.txt")));

            File.Delete(Path.Combine(target, "one.txt"));
            // The archive has not changed, so this call extracts nothing even though one.txt was
            // deleted.
            Assert.Equal(0, ResourceUnpacker.CopyFromArchive(zip, target, "lib/", 0));
            Assert.False(File.Exists(Path.Combine(target, "one.txt")));

            // The extra true argument forces the extraction again.
            Assert.Equal(0, ResourceUnpacker.CopyFromArchive(zip, target, "lib/", 0, true));
            Assert.True(File.Exists(Path.Combine(target, "one.txt")));
        }

        [Fact]
        public void ArchiveWithoutTheEntryOrNoArchiveAtAll()
        {
            string zip = MakeArchive();
            Assert.True(ResourceUnpacker.IsInArchive(zip, "doc/two.txt"));
            Assert.False(ResourceUnpacker.IsInArchive(zip, "doc/three.txt"));
            Assert.False(ResourceUnpacker.IsInArchive(Path.Combine(dir, "missing.jar"), "doc/two.txt"));
            // A missing archive gives ARCHIVE_DOES_NOT_EXIST instead of throwing. IsInArchive
            // answers false for the same case.
            Assert.Equal(ResourceUnpacker.ARCHIVE_DOES_NOT_EXIST, ResourceUnpacker.CopyFromArchive(Path.Combine(dir, "missing.jar"), dir, "lib/", 0));
            // Creating an archive at a path that already holds one returns -1.
            Assert.Equal(-1, ResourceUnpacker.CreateArchive(zip, 1, new[] { Path.Combine(dir, "one.txt") }, new[] { "again.txt" }));
        }
    }
}
