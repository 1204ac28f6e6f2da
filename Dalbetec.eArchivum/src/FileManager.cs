/*
 * Keeps the local record of archive files in a typed DataSet stored as XML, and also serves as the
 * acknowledgement persister and file lookup for the archive client. The constructor loads the XML
 * if it exists, saves at once, and installs a process-wide server certificate check. Adding a file
 * hashes it and raises FileAlreadyAddedException on a duplicate. Removing a file either drops its
 * rows or only flags them deleted, depending on status. Save writes the whole set after copying
 * the previous data file to the backup path.
 */
using Dalbetec.Common;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.ArchivesClient.Mass.Misc;
using Dalbetec.Security.Cryptography;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.eArchivum
{
    public class FileManager : AcknowledgementPersister, IFileManager
    {
        /// <summary>
        /// Shared by every instance. The initializer lists SHA256 then SHA1, but each constructor
        /// replaces the list with SHA1 then SHA256, which is the order Add checks hashes in.
        /// </summary>
        private static List<HashAlgorithms> mHashAlgorithms = new List<HashAlgorithms> { HashAlgorithms.SHA256, HashAlgorithms.SHA1 };
        private DSFileMeta mDataSet;
        private FileInfo mDataFilePath;
        private FileInfo mBackupFilePath;
        private DirectoryInfo mAckDestDirPath;

        private static readonly ILog log = LogManager.GetLogger(typeof(FileManager));

        public static IEnumerable<HashAlgorithms> UsedHashAlgorithms
        {
            get
            {
                return FileManager.mHashAlgorithms;
            }
        }

        public FileManager(FileInfo dataFilePath, FileInfo backUpFilePath, DirectoryInfo ackDestDirPath, FileNameGenerator fileNameGenerator)
            : base(fileNameGenerator)
        {
            mDataFilePath = dataFilePath;
            mBackupFilePath = backUpFilePath;
            mAckDestDirPath = ackDestDirPath;
            mDataSet = new DSFileMeta();
            // Replacing the static list here affects all instances and every caller of
            // UsedHashAlgorithms, not only this object.
            mHashAlgorithms = new List<HashAlgorithms>(2);
            mHashAlgorithms.Add(HashAlgorithms.SHA1);
            mHashAlgorithms.Add(HashAlgorithms.SHA256);
            if (log.IsDebugEnabled)
            {
                foreach (var item in mHashAlgorithms) {
                    log.DebugFormat("Using hash algorithm: {0}", item.ToString());
                }
            }
            // Refresh drops cached file state, so Exists reflects the disk at construction time.
            mDataFilePath.Refresh();
            if (mDataFilePath.Exists)
            {
                log.Debug("Local repository data file found.");
                mDataSet.ReadXml(dataFilePath.FullName);
                log.Debug("Local repository data file read.");
            }
            // Saving right after loading copies the current data file to the backup path. When no
            // data file existed, it creates one holding the empty set.
            Save();
            // ServicePointManager is static, so this callback governs certificate checks for every
            // HTTP connection in the process; the last FileManager constructed replaces any
            // earlier one.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(VerifyServerCertificate);
        }

        public void Save()
        {
            mDataFilePath.Refresh();
            // The backup is copied from the file on disk before that file is overwritten, so it
            // holds the previously saved state. A null backup path skips this step.
            if (mBackupFilePath != null && mDataFilePath.Exists)
            {
                mDataFilePath.CopyTo(mBackupFilePath.FullName, true);
                log.Debug("Backup of repository data created.");
            }
            // AcceptChanges drops rows removed with Delete() for good and marks all others
            // unchanged before the XML is written.
            mDataSet.AcceptChanges();
            log.Debug("Changes on local repository committed.");
            mDataSet.WriteXml(mDataFilePath.FullName);
            log.Debug("Local repository saved.");
        }

        public DSFileMeta.FileMetaRow GetFile(String path)
        {
            // Rows whose stored path is not rooted are skipped. Both sides are normalised with
            // GetFullPath, so "C:\a\..\b.es3" matches "C:\b.es3".
            var query = from fm in mDataSet.FileMeta
                        where Path.IsPathRooted(fm.Path) && Path.GetFullPath(fm.Path) == Path.GetFullPath(path)
                        select fm;
            // Count and First each run the query, so the table is scanned twice; with several
            // matches, the first in table order is returned.
            if (query.Count() == 0)
            {
                log.DebugFormat("File not found in local repository: {0}", path);
                return null;
            }
            return query.First();
        }
        public IEnumerable<DSFileMeta.FileMetaRow> GetFiles()
        {
            log.Debug("Querying all files from local repository");
            // Ordering is by file name alone; OrderBy is stable, so files with the same name in
            // different folders keep table order.
            return from fm in mDataSet.FileMeta
                   where !fm.IsDeleted()
                   orderby Path.GetFileName(fm.Path)
                   select fm;
        }
        public IEnumerable<DSFileMeta.FileMetaRow> GetDeletedFiles()
        {
            log.Debug("Querying logically deleted files from local repository");
            return from fm in mDataSet.FileMeta
                   where fm.IsDeleted()
                   orderby Path.GetFileName(fm.Path)
                   select fm;
        }

        /// <summary>
        /// An empty status list matches nothing. The confirmed date is compared by calendar day
        /// only, so any time on the given day matches.
        /// </summary>
        public IEnumerable<DSFileMeta.FileMetaRow> GetFiles(DateTime date, params FileStatus[] status)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Querying files from local repository date={0}", date.ToString());
                foreach (var stat in status) {
                    log.DebugFormat("GetFiles: Status parameter: {0}", stat.ToString());
                }
            }
            // Rows with no confirmation date are skipped before ConfirmedDate is read.
            return from fm in mDataSet.FileMeta
                   where !fm.IsDeleted()
                   && status.Contains(fm.Status)
                   && !fm.IsConfirmedDateNull()
                   && fm.ConfirmedDate.Date == date.Date
                   orderby Path.GetFileName(fm.Path)
                   select fm;
        }

        private DSFileMeta.FileMetaRow CreateAndAddFileMetaRow(String path)
        {
            log.DebugFormat("Creating file meta row for file: {0}", path);
            // Stores the full path and starts the row as Sendable; the row is added to its table
            // before CreateHash runs.
            DSFileMeta.FileMetaRow fileMeta = mDataSet.FileMeta.NewFileMetaRow();
            fileMeta.Path = Path.GetFullPath(path);
            fileMeta.Status = FileStatus.Sendable;
            mDataSet.FileMeta.AddFileMetaRow(fileMeta);
            fileMeta.CreateHash();
            // This commits the entire data set, not just the new row, so any other pending edits
            // and Delete() calls are committed with it.
            mDataSet.AcceptChanges();
            return fileMeta;
        }

        private DSFileMeta.FileMetaRow CreateAndAddFileMetaRow(MissingFile fileData)
        {
            log.DebugFormat("Creating file meta row for file data: {0} with suggested filename {1}", fileData.Entry.Es3Title, fileData.FileName);
            // Builds a row for a file known only from the archive: the path is the suggested file
            // name, the status is Archived, and the acknowledgement path is cleared.
            DSFileMeta.FileMetaRow fileMeta = mDataSet.FileMeta.NewFileMetaRow();
            fileMeta.Path = fileData.FileName;
            fileMeta.Status = FileStatus.Archived;
            // The archived date is read with .Value, so an archive entry without one throws here
            // before any row is added; an entry not yet acknowledged gets no confirmed date.
            fileMeta.SentDate = fileData.Entry.ArchivedDate.Value;
            if (fileData.Entry.AcknowledgementDate.HasValue)
                fileMeta.ConfirmedDate = fileData.Entry.AcknowledgementDate.Value;
            fileMeta.SetAcknowledgementPathNull();
            // One hash row copies the archive's algorithm name and value, so later hash lookups
            // find this file.
            DSFileMeta.HashRow hashRow = mDataSet.Hash.NewHashRow();
            hashRow.HashAlgorithmName = fileData.Entry.Hash.HashAlgorithm.ToString();
            hashRow.HashValue = fileData.Entry.Hash.HashValue;
            // The hash row is linked to its parent before either is added, and the parent is added
            // first. Nothing is committed here, unlike the path overload, so both rows stay
            // pending until Save.
            hashRow.FileMetaRow = fileMeta;
            mDataSet.FileMeta.AddFileMetaRow(fileMeta);
            mDataSet.Hash.AddHashRow(hashRow);
            return fileMeta;
        }

        public DSFileMeta.FileMetaRow Add(String path)
        {
            log.DebugFormat("Adding file {0}", path);
            // Each algorithm in turn hashes the whole file and looks it up, deleted rows included.
            // With the constructor's list that means SHA1 first, then SHA256, so a new file is
            // read twice.
            foreach (HashAlgorithms hashAlg in FileManager.UsedHashAlgorithms)
            {
                log.DebugFormat("Checking hash {0} of file {1}", hashAlg.ToString(), path);
                byte[] hashValue = FileInfoEx.Hash(path, hashAlg);
                DSFileMeta.FileMetaRow fm = GetFileMeta(hashAlg, hashValue, true);
                if (fm != null)
                {
                    // A match that was logically deleted is undeleted in memory, but the exception
                    // is still thrown, so the caller sees a failed add. The recovery lasts only in
                    // memory until a later Save.
                    if (!fm.IsDeletedNull() && fm.Deleted)
                    {
                        fm.Deleted = false;
                        log.DebugFormat("File was logically deleted. Now it is recovered. {0}", path);
                    }
                    throw new FileAlreadyAddedException(String.Format("A(z) {0} akta már el lett küldve az archívumnak. A korábbi fájl: {1}", path, fm.Path), path, fm);
                }
            }
            // Reached only when no algorithm found a matching row.
            return CreateAndAddFileMetaRow(path);
        }

        public DSFileMeta.FileMetaRow Add(MissingFile fileData)
        {
            log.DebugFormat("Adding file by archived file data {0} with suggested filename {1}", fileData.Entry.Es3Title, fileData.FileName);
            log.DebugFormat("Checking if file already added {0} with suggested filename {1}", fileData.Entry.Es3Title, fileData.FileName);
            // The lookup uses only the algorithm the archive entry reports and, like Add(path),
            // includes deleted rows. SingleOrDefault makes it throw if two rows share that hash.
            DSFileMeta.FileMetaRow fm = GetFileMeta(fileData.Entry.Hash.HashAlgorithm, fileData.Entry.Hash.HashValue, true);
            if (fm != null)
            {
                if (!fm.IsDeletedNull() && fm.Deleted)
                {
                    fm.Deleted = false;
                    // On recovery, the stored path is replaced by the archive entry's title.
                    fm.Path = fileData.Entry.Es3Title;
                    log.DebugFormat("File was logically deleted. Now it is recovered. {0}", fileData.Entry.Es3Title);
                }
                throw new FileAlreadyAddedException(String.Format("A(z) {0} akta már el lett küldve az archívumnak. A korábbi fájl neve: {1}", fileData.Entry.Es3Title, fm.Path), fileData.Entry.Es3Title, fm);
            }
            return CreateAndAddFileMetaRow(fileData);
        }

        public DSFileMeta.FileMetaRow AddShellDossier(ShellDossier dossier)
        {
            log.DebugFormat("Adding shell dossier: {0}", dossier.FullPath);
            byte[] contentHash = dossier.ComputeContentHash();
            // Shell dossiers are matched by content hash among non-deleted rows only, unlike file
            // adds, which also match deleted rows. More than one match makes SingleOrDefault
            // throw.
            var existingDossier = (from fm in mDataSet.FileMeta
                                   where !fm.IsDeleted() && !fm.IsContentHashValueNull() && fm.ContentHashValue.SequenceEqual(contentHash)
                                   select fm).SingleOrDefault();
            if (existingDossier != null)
            {
                throw new FileAlreadyAddedException(String.Format("Korábban egy burokakta már el lett küldve az archívumba ugyanilyen tartalommal. A korábbi fájl elérési útja: {0}", existingDossier.Path), dossier.FullPath, existingDossier);
            }
            log.Debug("Adding shell doissier to sendables.");
            // The path overload has already committed the set, so setting the content hash leaves
            // only this row modified, and the row-level AcceptChanges then commits it.
            DSFileMeta.FileMetaRow fileMeta = CreateAndAddFileMetaRow(dossier.FullPath);
            fileMeta.ContentHashValue = contentHash;
            fileMeta.AcceptChanges();
            return fileMeta;
        }

        public void Remove(DSFileMeta.FileMetaRow fileMeta)
        {
            log.DebugFormat("Trying to remove file: {0}", fileMeta.Path);
            // Rows that were never sent (Undefined, Error, Sendable) are removed outright, hash
            // children first. Any other status only gets the Deleted flag, so the record of a sent
            // file stays. Nothing is saved here.
            if (fileMeta.Status == FileStatus.Undefined || fileMeta.Status == FileStatus.Error || fileMeta.Status == FileStatus.Sendable)
            {
                log.DebugFormat("Deleting hash data of file: {0}", fileMeta.Path);
                foreach (DSFileMeta.HashRow hashRow in fileMeta.GetHashRows())
                {
                    hashRow.Delete();
                }
                log.DebugFormat("Deleting file data: {0}", fileMeta.Path);
                // On a committed row, Delete() only marks it; the row leaves the table at the next
                // AcceptChanges, which Save performs.
                fileMeta.Delete();
                log.Debug("File deleted.");
                return;
            }
            fileMeta.Deleted = true;
            log.DebugFormat("From now file is logically deleted: {0}", fileMeta.Path);
        }

        public void Restore(DSFileMeta.FileMetaRow fileMeta)
        {
            log.DebugFormat("Trying to restore file: {0}", fileMeta.Path);
            // An already active row is left untouched, and nothing is saved in either case.
            if (!fileMeta.IsDeleted())
            {
                log.DebugFormat("File is not deleted: {0}", fileMeta.Path);
                return;
            }
            fileMeta.Deleted = false;
            log.DebugFormat("File is restored: {0}", fileMeta.Path);
        }

        public FileMeta GetFileMeta(int fileId)
        {
            log.DebugFormat("Querying file by id: {0}", fileId);
            return mDataSet.FileMeta.FindByFileId(fileId).CreateFileMeta();
        }

        public FileMeta GetFileMeta(HashAlgorithms hashAlg, byte[] hashValue)
        {
            // Deleted rows are excluded, so a logically deleted file gives null here.
            DSFileMeta.FileMetaRow fileMeta = GetFileMeta(hashAlg, hashValue, false);
            if (fileMeta != null) return fileMeta.CreateFileMeta();
            return null;
        }

        public DSFileMeta.FileMetaRow GetFile(Dalbetec.ArchivesClient.Hash hash, bool includeDeleted)
        {
            return GetFileMeta(hash.HashAlgorithm, hash.HashValue, includeDeleted);
        }

        private DSFileMeta.FileMetaRow GetFileMeta(HashAlgorithms hashAlg, byte[] hashValue, bool includeDeleted)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Querying file by hash: {0}, {1}, includeDeleted={2}", hashAlg, ConvertEx.ByteArrayToHexString(hashValue), includeDeleted);
            }
            string hashAlgName = hashAlg.ToString();
            // The algorithm is matched by its enum name as text, the same ToString form
            // CreateAndAddFileMetaRow(MissingFile) stores, so the names must agree exactly.
            var query = from h in mDataSet.Hash
                        join fm in mDataSet.FileMeta on h.FileId equals fm.FileId
                        where (includeDeleted || !fm.IsDeleted())
                        && h.HashAlgorithmName == hashAlgName
                        select new { fm, h };
            // Byte arrays are compared element by element with SequenceEqual, since == on arrays
            // compares references.
            var results = from e in query
                          where e.h.HashValue.SequenceEqual(hashValue)
                          select e.fm;
            // Gives null when nothing matches and throws InvalidOperationException when two rows
            // carry the same algorithm and value.
            return results.SingleOrDefault();
        }

        public IEnumerable<DSFileMeta.FileMetaRow> GetFiles(params FileStatus[] status)
        {
            if (log.IsDebugEnabled)
            {
                foreach (var stat in status) {
                    log.DebugFormat("GetFileMetas: Status parameter: {0}", stat.ToString());
                }
            }
            // Unlike the other listings, this one orders by full path instead of file name.
            return from fm in mDataSet.FileMeta
                   where !fm.IsDeleted() && status.Contains(fm.Status)
                   orderby fm.Path
                   select fm;
        }

        public int Save(Dalbetec.ArchivesClient.Mass.FileMeta fileMeta)
        {
            // Copies the client object's values onto the row with the same FileId, then writes the
            // whole set; the return value is always 1.
            this.mDataSet.FileMeta.FindByFileId(fileMeta.FileId).Assign(fileMeta);
            Save();
            return 1;
        }

        private bool VerifyServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Certificate to verify {0}", certificate.Subject);
            }
            // Any policy error rejects the certificate outright, after each chain status is
            // logged.
            if (sslPolicyErrors != SslPolicyErrors.None) {
                foreach (X509ChainStatus status in chain.ChainStatus) {
                    log.ErrorFormat("Status: {0} Message: {1}", status.Status, status.StatusInformation);
                }
                return false;
            }
            // The last chain element is taken as the root. Its thumbprint is lowercased to match
            // the literals and must equal one of the three fixed values.
            string rootCaFingerprint = chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Thumbprint.ToLower();
            bool trusted = rootCaFingerprint == "2388c9d371cc9e963dff7d3ca7cefcd625ec190d"
                || rootCaFingerprint == "a65cb4733d94a5c865a864647c2c01272c89b143"
                || rootCaFingerprint == "89df74fe5cf40f4a80f9e3377d54da91e101318e";
            if (log.IsDebugEnabled)
            {
                int i = 0;
                foreach (X509ChainElement el in chain.ChainElements)
                {
                    log.DebugFormat("webserver's certificate chain #{0}={1} fp={2}", i, el.Certificate.Subject, el.Certificate.Thumbprint);
                    i++;
                }
            }
            if (!trusted) {
                log.ErrorFormat("Webserver's certificate is not released by Dalbetec e-Szigno Root CA but {0}", chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Subject);
            }
            return trusted;
        }

        /// <summary>
        /// Ellenőrzi hogy a "nyilvántartott" fájlok léteznek-e a megadott elérési úton
        /// minden fájl szerepel az "ok" vagy a "missings" gyűjteményben
        /// ha tartozik hozzá a beküldött elérési útvonal (nem a biztonsági mentésből létrehozott, ahol nincsen)
        /// és nem létezik a nyilvántartott útvonalon, akkor azoknak, amelyeknek beküldött státuszuk volt,
        /// archivált lesz a státuszuk;
        /// </summary>
        /// <param name="files">Ellenőrizendő fájlok gyűjteménye</param>
        /// <param name="ok">Kimeneti gyűjtemény: amelyeknek stimmel az útvonaluk</param>
        /// <param name="missings">Kimeneti gyűjtemény: amelyeknek nem stimmel az útvonaluk</param>
        public void Check(IEnumerable<DSFileMeta.FileMetaRow> files, IList<DSFileMeta.FileMetaRow> ok, IList<DSFileMeta.FileMetaRow> missings)
        {
            // Both output lists are cleared first, so they hold only this call's results; every
            // input row lands in exactly one of them.
            ok.Clear();
            missings.Clear();
            bool changed = false;
            foreach (var fileMeta in files)
            {
                // Rows marked as not locally available are accepted without checking the disk.
                if (!fileMeta.IsLocallyAvailable()) {
                    ok.Add(fileMeta);
                    continue;
                }
                if (fileMeta.FileInfo.Exists) {
                    ok.Add(fileMeta);
                    continue;
                }
                // A sent file that has gone from its saved path is taken as archived (no local copy) and marked
                // as no longer local.
                if (fileMeta.Status == FileStatus.Sent)
                {
                    log.DebugFormat("Changing status because file does not exist in the saved path: {0}", fileMeta.Path);
                    fileMeta.Status = FileStatus.Archived;
                    fileMeta.SetLocallyUnavailable();
                    changed = true;
                    ok.Add(fileMeta);
                    continue;
                }
                log.DebugFormat("File does not exist in the saved path: {0}", fileMeta.Path);
                missings.Add(fileMeta);
            }
            // The data file is written only when some row changed status.
            if (changed)
            {
                Save();
            }
        }

        public override void MoveAcknowledgement(Acknowledgement acknowledgement, FileMeta referencedFile)
        {
            // CreateSubdirectory creates the folder for the local date (yyyy_MM_dd) under the
            // acknowledgement root when needed and returns it.
            DirectoryInfo dir = mAckDestDirPath.CreateSubdirectory(DateTime.Now.ToString("yyyy_MM_dd"));
            log.DebugFormat("Destination directory path: {0}", dir.FullName);
            if (!dir.Exists)
            {
                log.DebugFormat("Directory do not exist: {0}", dir.FullName);
                dir.Create();
                log.DebugFormat("Directory created: {0}", dir.FullName);
            }
            // The base class performs the actual move into that folder.
            base.MoveAcknowledgement(dir.FullName, acknowledgement, referencedFile);
        }
    }
}
