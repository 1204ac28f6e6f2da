using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Common;
using Dalbetec.eArchivum;
using Dalbetec.eArchivum.Searching;
using Dalbetec.eArchivum.Synchronization;
using Dalbetec.Security.Cryptography;
using Xunit;

namespace Security.Tests.Archives
{
    /// <summary>
    /// The local register (FileManager over DSFileMeta) and the rules built on it.
    /// </summary>
    public class EArchivumTests : IDisposable
    {
        readonly string mDir = Path.Combine(Path.GetTempPath(), "archtests-" + Guid.NewGuid().ToString("N"));
        readonly FileManager mFileManager;

        public EArchivumTests()
        {
            Directory.CreateDirectory(mDir);
            mFileManager = NewFileManager();
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            Directory.Delete(mDir, true);
        }

        FileManager NewFileManager()
        {
            return new FileManager(new FileInfo(Path.Combine(mDir, "filemeta.xml")), new FileInfo(Path.Combine(mDir, "filemeta.bak")),
                new DirectoryInfo(Path.Combine(mDir, "acks")), new FileNameGenerator());
        }

        internal static string Write(string dir, string name, string content)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void FileManagerRegistersOnceHashesSavesReloadsRemovesAndRestores()
        {
            string path = Write(mDir, "a.es3", "dossier a");
            var row = mFileManager.Add(path);
            Assert.Equal(FileStatus.Sendable, row.Status);
            var meta = mFileManager.GetFileMeta(row.FileId);
            Assert.Equal(path.Hash(HashAlgorithms.SHA1), meta.Hash.Single(h => h.HashAlgorithm == HashAlgorithms.SHA1).HashValue);
            Assert.Equal(path.Hash(HashAlgorithms.SHA256), meta.Hash.Single(h => h.HashAlgorithm == HashAlgorithms.SHA256).HashValue);
            var again = Assert.Throws<FileAlreadyAddedException>(() => mFileManager.Add(path));
            Assert.Same(row, again.ExistingFileMeta);

            // Sent rows are only flagged when removed; the flag survives a reload.
            meta.Status = FileStatus.Sent;
            meta.SentDate = new DateTime(2024, 3, 15, 10, 0, 0);
            mFileManager.Save(meta);
            mFileManager.Remove(mFileManager.GetFile(path));
            mFileManager.Save();
            Assert.True(File.Exists(Path.Combine(mDir, "filemeta.bak")));

            var reloaded = NewFileManager();
            Assert.Empty(reloaded.GetFiles());
            var deleted = reloaded.GetDeletedFiles().Single();
            Assert.Equal(new DateTime(2024, 3, 15, 10, 0, 0), deleted.SentDate);
            Assert.Null(reloaded.GetFileMeta(HashAlgorithms.SHA256, path.Hash(HashAlgorithms.SHA256)));
            reloaded.Restore(deleted);
            Assert.Equal(FileStatus.Sent, reloaded.GetFiles(FileStatus.Sent).Single().Status);

            // A new row gets an id of its own after the reload; a never-sent row is removed for good.
            var second = reloaded.Add(Write(mDir, "b.es3", "dossier b"));
            Assert.NotEqual(deleted.FileId, second.FileId);
            reloaded.Remove(second);
            reloaded.Save();
            Assert.Single(NewFileManager().GetFiles());
        }

        [Fact]
        public void FileFiltersTakeArchivableExtensionsNotYetRegistered()
        {
            string registered = Write(mDir, "a.es3", "a");
            mFileManager.Add(registered);
            Assert.True(FileFilters.ByArchivable("x.dosszie"));
            Assert.False(FileFilters.ByArchivable("x.pdf"));
            var notContained = FileFilters.ByExtensionAndNotContained(mFileManager);
            Assert.False(notContained(registered));
            Assert.True(notContained(Write(mDir, "new.et3", "new")));
            Assert.False(notContained(Write(mDir, "new.txt", "txt")));
        }

        [Fact]
        public void SynchronizerCollectsTheDifferencesAndAddsTheMissingFiles()
        {
            var from = new DateTime(2024, 1, 1);
            var to = new DateTime(2024, 12, 31);
            string sent = Write(mDir, "sent.es3", "sent");
            var sentMeta = mFileManager.GetFileMeta(mFileManager.Add(sent).FileId);
            sentMeta.Status = FileStatus.Sent;
            mFileManager.Save(sentMeta);
            // Archived, not yet acknowledged.
            string late = Write(mDir, "late.es3", "late");
            var lateMeta = mFileManager.GetFileMeta(mFileManager.Add(late).FileId);
            lateMeta.Status = FileStatus.Sent;
            mFileManager.Save(lateMeta);
            var lostMeta = mFileManager.GetFileMeta(mFileManager.Add(Write(mDir, "lost.es3", "lost")).FileId);
            lostMeta.Status = FileStatus.Confirmed;
            lostMeta.ConfirmedDate = new DateTime(2024, 6, 1);
            mFileManager.Save(lostMeta);

            var catalog = new List<CatalogEntry>
            {
                new CatalogEntry { Es3Azon = "1", Es3Title = "sent.es3", Hash = new Hash(HashAlgorithms.SHA256, sent.Hash(HashAlgorithms.SHA256)),
                    ArchivedDate = new DateTime(2024, 5, 1), AcknowledgementDate = new DateTime(2024, 5, 2) },
                new CatalogEntry { Es3Azon = "2", Es3Title = "nyugta 1/2", Es3Category = "elektronikus átvételi elismervény",
                    Hash = new Hash(HashAlgorithms.SHA256, new byte[] { 1, 2, 3 }), ArchivedDate = new DateTime(2024, 5, 3), AcknowledgementDate = new DateTime(2024, 5, 4) },
                new CatalogEntry { Es3Azon = "3", Es3Title = "late.es3", Hash = new Hash(HashAlgorithms.SHA256, late.Hash(HashAlgorithms.SHA256)), ArchivedDate = new DateTime(2024, 5, 5) },
                new CatalogEntry { Es3Azon = "4", Es3Title = "uj.es3", Hash = new Hash(HashAlgorithms.SHA256, new byte[] { 4, 5, 6 }), ArchivedDate = new DateTime(2024, 5, 6) },
            };
            var synchronizer = new Synchronizer(mFileManager, new FileNameGenerator());
            CollectDiffResult diff = synchronizer.CollectDifferences(catalog.GetEnumerator(), from, to, null);

            var sentRow = mFileManager.GetFile(sent);
            Assert.Equal(FileStatus.Confirmed, sentRow.Status);
            Assert.Equal(new DateTime(2024, 5, 2), sentRow.ConfirmedDate);
            var lateRow = mFileManager.GetFile(late);
            Assert.Equal(FileStatus.Confirmed, lateRow.Status);
            Assert.True(lateRow.IsConfirmedDateNull());
            Assert.Equal("lost.es3", diff.MissingFromServer.Single().FileName);
            var missing = diff.MissingFromLocal.Single(m => m.Entry.Es3Azon == "2");
            Assert.Equal("nyugta 12.et3", missing.FileName);

            Assert.Equal(2, synchronizer.AddToLocal(diff.MissingFromLocal, null));
            var added = NewFileManager().GetFile(new Hash(HashAlgorithms.SHA256, new byte[] { 1, 2, 3 }), false);
            Assert.Equal(FileStatus.Archived, added.Status);
            Assert.False(added.IsLocallyAvailable());
            Assert.True(NewFileManager().GetFile(new Hash(HashAlgorithms.SHA256, new byte[] { 4, 5, 6 }), false).IsConfirmedDateNull());
            Assert.Equal(0, synchronizer.AddToLocal(diff.MissingFromLocal, null));
        }

        [Fact]
        public void SearchParametersMatchOnNameDatesAndMetadataWords()
        {
            var row = mFileManager.Add(Write(mDir, "szerzodes.es3", "s"));
            var search = new SearchParameters(null) { FileName = "szerz" };
            Assert.True(search.Match(row));
            search.FileName = "Szerz";
            Assert.False(search.Match(row));
            search.FileName = null;
            search.SendDate = new Interval<DateTime>(new DateTime(2024, 1, 1), new DateTime(2024, 2, 1));
            Assert.False(search.Match(row));
            var meta = mFileManager.GetFileMeta(row.FileId);
            meta.SentDate = new DateTime(2024, 1, 15);
            mFileManager.Save(meta);
            Assert.True(search.Match(row));

            var metaData = new Dalbetec.ArchivesClient.Metadata.Mireg.DefaultDossierMetaData { Creator = "Kiss Anna", Subject = "bérleti szerződés" };
            search.Words = "Anna bérleti";
            search.SearchOption = Dalbetec.eArchivum.Searching.SearchOption.OneOf;
            Assert.True(search.MatchByMetaData(metaData));
            search.SearchOption = Dalbetec.eArchivum.Searching.SearchOption.AllOf;
            Assert.False(search.MatchByMetaData(metaData));
            search.Words = "bérleti szerződés";
            Assert.True(search.MatchByMetaData(metaData));
        }

        [Fact]
        public void SchedulerComputesTheNextRun()
        {
            var friday = new DateTime(2024, 3, 15, 9, 0, 0);
            var scheduler = new Scheduler { Frequency = ScheduleFrequency.Daily, Time = new TimeSpan(8, 0, 0) };
            Assert.Equal(new DateTime(2024, 3, 16, 8, 0, 0), scheduler.GetNextRun(friday));
            scheduler.Time = new TimeSpan(10, 0, 0);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 0, 0), scheduler.GetNextRun(friday));

            scheduler.Frequency = ScheduleFrequency.Weekly;
            scheduler.Day = DayOfWeek.Monday;
            Assert.Equal(new DateTime(2024, 3, 18, 10, 0, 0), scheduler.GetNextRun(friday));
            scheduler.Day = DayOfWeek.Friday;
            scheduler.Time = new TimeSpan(8, 0, 0);
            Assert.Equal(new DateTime(2024, 3, 22, 8, 0, 0), scheduler.GetNextRun(friday));

            scheduler.Frequency = ScheduleFrequency.Never;
            Assert.Throws<InvalidOperationException>(() => scheduler.GetNextRun(friday));
        }
    }
}
