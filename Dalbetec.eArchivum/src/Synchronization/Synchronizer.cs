using System;
using System.Collections.Generic;
using Dalbetec.ArchivesClient;
using log4net;
using Dalbetec.ArchivesClient.Mass.Misc;
using System.ComponentModel;
using System.Text;
using Dalbetec.Common;
using Dalbetec.ArchivesClient.Mass;
using System.Linq;
using System.IO;

namespace Dalbetec.eArchivum.Synchronization
{
    /// <summary>
    /// Compares the server catalogue with the local file register and adds missing entries locally.
    /// </summary>
    public class Synchronizer : ISynchronizer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Synchronizer));

        private IFileManager mFileManager;
        private FileNameGenerator mFileNameGenerator;

        public Synchronizer(IFileManager fileManager, FileNameGenerator fileNameGenerator)
        {
            mFileManager = fileManager;
            mFileNameGenerator = fileNameGenerator;
        }

        /// <summary>
        /// Katalogusbol helyi fajlok azonositasa/letrehozasa, szerver aktualis adataira allitasa.
        /// Positiv esetben a SentDate, ConfirmedDate beallitasra, a FileStatus Confirmed/Archived ertekre.
        /// Negativ esetben hianyzo file-ok gyujtese. Nem teszi lehetove offline allapotban, hogy Deleted
        /// allapotba kerjen file.
        /// Ha siker, akkor a resulttal ter vissza, ha nem, akkor null-al.
        /// </summary>
        /// <param name="catalog">Katalogus.</param>
        /// <param name="from">Idoszak kezdete.</param>
        /// <param name="to">Idoszak vege.</param>
        /// <param name="asyncOperation">Aszinkron operacio.</param>
        /// <returns>Eredmenystruktura.</returns>
        public CollectDiffResult CollectDifferences(IEnumerator<CatalogEntry> catalog, DateTime from, DateTime to,
                IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            // Cancellation returns null, so callers must treat null as cancelled rather than as no
            // differences.
            if (catalog == null)
            {
                throw new ArgumentNullException();
            }

            CollectDiffResult result = new CollectDiffResult();
            List<DSFileMeta.FileMetaRow> filesInCatalog = new List<DSFileMeta.FileMetaRow>();

            log.Debug("Begin reading catalog");

            while (catalog.MoveNext())
            {
                string fileName = catalog.Current.Es3Title;

                //Siker esetben a SentDate, ConfirmedDate, FileStatus (auto commitolodik)
                DSFileMeta.FileMetaRow row = mFileManager.GetFile(catalog.Current.Hash, true);

                //Ha null, akkor hianyzik a helyi taroloban
                if (row == null)
                {
                    // Missing files get a name built from the title, with illegal characters
                    // removed and a default extension added.
                    fileName = GenerateFileName(catalog.Current.Es3Title, catalog.Current.Es3Category);

                    //Hozzaadas a missing listahoz
                    result.MissingFromLocal.Add(new MissingFile(catalog.Current, fileName));

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("File not found hashalg={0} hashValue={1}", catalog.Current.Hash.HashAlgorithm.ToString(),
                        Dalbetec.Common.ConvertEx.ByteArrayToHexString(catalog.Current.Hash.HashValue));

                        log.DebugFormat("Generated name={0}", fileName);
                    }
                }
                else
                {
                    filesInCatalog.Add(row);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("File found hashalg={0} hashValue={1}", catalog.Current.Hash.HashAlgorithm.ToString(),
                            Dalbetec.Common.ConvertEx.ByteArrayToHexString(catalog.Current.Hash.HashValue));
                    }

                    //Ha mar archivalt vagy visszaigazolt a fajl, akkor nem frissitjuk az allapot adatot
                    if (row.Status == FileStatus.Archived || row.Status == FileStatus.Confirmed)
                    {
                        continue;
                    }

                    //Allapot frissitese, ha file megvan.
                    row.Status = File.Exists(row.Path) ? FileStatus.Confirmed : FileStatus.Archived;
                    // The cast throws if the catalogue entry has no archived date; an entry not yet
                    // acknowledged leaves the confirmed date empty.
                    row.SentDate = (DateTime)catalog.Current.ArchivedDate;
                    if (catalog.Current.AcknowledgementDate.HasValue)
                        row.ConfirmedDate = catalog.Current.AcknowledgementDate.Value;

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("File found and status changed to {0}. hashalg={1} hashValue={2}",
                            row.Status.ToString(),
                            catalog.Current.Hash.HashAlgorithm.ToString(),
                            Dalbetec.Common.ConvertEx.ByteArrayToHexString(catalog.Current.Hash.HashValue));
                    }
                }

                if (asyncOperation != null)
                {
                    if (asyncOperation.Cancelled)
                    {
                        return null;
                    }
                }
            } //while vege

            log.Debug("Reading catalog finsihed.");

            // Updated rows are saved once after the whole catalogue is read; a cancel before this
            // point returns without saving.
            mFileManager.Save();
            log.Debug("Changes saved.");

            log.Debug("Begin reading Confirmed and Archived file data from local filerepository data.");
            //A kovetkezo datum alapjan kerdezi le a lokalis taroloban levo adatokat:
            //include : from <= confirmed_date <= to
            foreach (DSFileMeta.FileMetaRow file in mFileManager.GetFiles(FileStatus.Archived, FileStatus.Confirmed).Where(fm => !fm.IsConfirmedDateNull() && from <= fm.ConfirmedDate && fm.ConfirmedDate <= to))
            {
                //Ha nem az aktualis feldolgozas kron belul volt visszaigazolva, akkor nem vonatkozik ra
                if (!filesInCatalog.Contains(file))
                {
                    string shortPath;

                    // The full path is logged only if the file exists on disk, otherwise just the
                    // file name.
                    if (File.Exists(file.Path))
                    {
                        shortPath = file.Path;
                    }
                    else
                    {
                        shortPath = System.IO.Path.GetFileName(file.Path);
                    }

                    log.WarnFormat("File missing from server: id={0} path={1}", file.FileId, shortPath);

                    result.MissingFromServer.Add(file);
                }

                if (asyncOperation != null && asyncOperation.Cancelled)
                {
                    return null;
                }
            }

            log.Debug("Finished reading local filerepository data.");

            //Sikeresen sszevetettuk a katalogust, es a gyujtemenydel fajlokat, vissztaterunk
            //a hianyzo fajlok/iratok katalogusbejegyzeseinek listajaval
            return result;
        }

        /// <summary>
        /// Returns the number of files added; a cancel returns the count so far.
        /// </summary>
        public int AddToLocal(IEnumerable<MissingFile> missings, IAsyncOperation<AddMissingProgChanged> asyncOperation)
        {
            int i = 0;
            int cnt = 0;

            log.Debug("Begin reading missing file data.");

            foreach (var missing in missings)
            {
                if (asyncOperation != null)
                {
                    if (asyncOperation.Cancelled)
                    {
                        return cnt;
                    }
                }

                bool success = false;

                try
                {
                    mFileManager.Add(missing);
                    // Saving after each file keeps earlier additions when a later one fails.
                    mFileManager.Save();
                    log.DebugFormat("File added: {0}", missing.Entry.Es3Title);
                    cnt++;
                    success = true;
                }
                catch (Exception e)
                {
                    log.Error(String.Format("Unable to add file. {0}", missing.Entry.Es3Title), e);
                    success = false;
                }

                if (asyncOperation != null)
                {
                    // Count() re-enumerates missings every step. The percent is taken before
                    // increment, so with 4 files it reports 0, 25, 50, 75 and never 100.
                    asyncOperation.PostProgressChanged(new AddMissingProgChanged(missing, success, i * 100 / missings.Count()));
                    i++;
                }
            }

            log.Debug("Finished reading missing file data.");

            return cnt;
        }

        /// <summary>
        /// Generalja a letolteni kivant file nevet a file title-bol.
        /// </summary>
        /// <param name="title"></param>
        /// <returns>Filenev.</returns>
        public string GenerateFileName(string title, string category)
        {
            StringBuilder filename = new StringBuilder();
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();

            string fileext;

            //
            //1.
            //Nev tisztitasa az illegalis karakterektol
            //
            foreach (char c in title)
            {
                if (Array.IndexOf<char>(invalidChars, c) == -1)
                {
                    filename.Append(c);
                }
                else
                {
                    log.DebugFormat("Char ignored from file name: {0}", c);
                }
            }

            //
            //2.
            //Kiterjesztes torlese es hozzatoldasa.
            fileext = System.IO.Path.GetExtension(filename.ToString());

            //
            //2.1
            //Ha benne van a lehetseges kiterjesztesek kozott, akkor levagjuk
            //azt a generalt fajlnevrol
            //
            if (Array.IndexOf<String>(FileFilters.ARCHIVABLE_FILE_EXTENSIONS, fileext) != -1)
            {
                filename.Remove(filename.Length - fileext.Length, fileext.Length);
            }
            //
            //Ha nincs, akkor default kiterjesztes
            else
            {
                // Exact match on the category string decides between .et3 and .es3.
                if (category == "elektronikus átvételi elismervény")
                {
                    fileext = ".et3";
                }
                else
                {
                    fileext = ".es3";
                }
            }

            // The final length handling is left to the file name generator.
            return mFileNameGenerator.Resize(filename, fileext);
        }
    }
}
