using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.Common;
using System;
using Dalbetec.IO;
using log4net;
using System.IO;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Az archiválás miatt visszakapott nyugták hitelességének ellenőrzése
    /// az archívum szolgáltatásán keresztül.
    /// </summary>
    public class ArchivesChecker : IArchivesChecker
    {
        /// <summary>
        /// Checks each document against the archive: it finds the catalog entry by hash, downloads
        /// and validates the receipt, then sets the status and saves it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ArchivesChecker));
        private IArchivesClient mArchivesClient;
        private IAcknowledgementParser mAckParser;
        private IAcknowledgementValidator mAckValidator;
        private TempFileManager mTempFileManager;
        private ICheckDataAdapter mDataAdapter;

        /// <summary>
        /// Az ellenőrző példányosítása.
        /// </summary>
        /// <param name="archivesClient"> Az archívum elért szolgáltatásai.</param>
        /// <param name="dataAdapter">Az adatelérő.</param>
        /// <param name="ackValidator">A nyugta érvényesség ellenőrzése.</param>
        /// <param name="ackParser">A nyuta bejegyzések feldolgozása.</param>
        /// <param name="tempDir">Az átmeneti könyvtár elérési útja.</param>
        public ArchivesChecker(IArchivesClient archivesClient, ICheckDataAdapter dataAdapter,
            IAcknowledgementValidator ackValidator, IAcknowledgementParser ackParser, DirectoryInfo tempDir)
        {
            mArchivesClient = archivesClient;
            mDataAdapter = dataAdapter;
            mAckParser = ackParser;
            mAckValidator = ackValidator;

            // Clearing the temp directory starts asynchronously. Nothing here waits for it before
            // CheckAFile writes new temp files into the same directory.
            mTempFileManager = new TempFileManager(tempDir.FullName);
            mTempFileManager.ClearAllAsync();
        }


        /// <summary>
        /// Az files felsorolásban tárolt dokumentumok ellenőrzése.
        /// </summary>
        /// <param name="files">Az ellenőrizendő fájlok listája.</param>
        /// <param name="asyncOperation">Aszinkron múvelet.</param>
        /// <returns>Azok a dokumentumok, amelyek ellenőrzése nem sikerült.</returns>
        public IEnumerable<FileMeta> CheckAll(IEnumerable<FileMeta> files, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            List<FileMeta> errorList = new List<FileMeta>();
            int numberOfFilesChecked = 0;
            // A failed or thrown check does not stop the loop. A throw is logged and the file is
            // added to errorList, like a file whose check returned false.
            foreach (FileMeta fileMeta in files)
            {
                // Ha a művletet megszakították
                if (asyncOperation != null && asyncOperation.Cancelled)
                {
                    return errorList;
                }
                log.DebugFormat("Begin: CheckAFile(file.FileId={0})", fileMeta.FileId);
                try
                {
                    if (!this.CheckAFile(fileMeta))
                    {
                        errorList.Add(fileMeta);
                    }
                }
                catch (Exception e)
                {
                    log.Error(String.Format("Error: CheckAFile(file.FileId={0})", fileMeta.FileId), e);
                    errorList.Add(fileMeta);
                }
                finally
                {
                    log.DebugFormat("End: CheckAFile(file.id={0})", fileMeta.FileId);
                }
                numberOfFilesChecked++;
                if (asyncOperation != null)
                {
                    // Percent is checked * 100 / total, for example 3 of 8 gives 37. files is
                    // counted again on every step, so a lazy sequence is enumerated again each
                    // time. An empty sequence never reaches this line, so there is no division by
                    // zero.
                    asyncOperation.PostProgressChanged(new System.ComponentModel.ProgressChangedEventArgs((numberOfFilesChecked * 100) / files.Count<FileMeta>(), null));
                }
            }
            return errorList;
        }

        /// <summary>
        /// Egy darab dokumentum ellenőrzése.
        /// </summary>
        /// <param name="file">Az ellenőrizendő fájl.</param>
        /// <returns>true, ha a dokumentumellenőrzés sikerült, különben false.</returns>
        public bool CheckAFile(FileMeta file)
        {
            //Meg kell keresni a nyugtat.
            CatalogEntry catalogEntry = this.GetCatalogEntry(file);
            // No catalog entry under any of the file's hashes counts as a failed check. Nothing is
            // saved.
            if (catalogEntry == null)
            {
                return false;
            }
            //Lekérjük a nyugtát.
            FileInfo ackFile = new FileInfo(mTempFileManager.NewRandomFile(file.FileInfo.Name, ".et3"));
            // OpenWrite does not truncate, but the random name gives a new file. Both streams are
            // closed before parsing, so the parser reads the complete, flushed file.
            using (FileStream fileStream = ackFile.OpenWrite())
            {
                using (Stream ackStream = mArchivesClient.GetAcknowledgement(catalogEntry.Es3Azon))
                {
                    new StreamCopier().Copy(new StreamCopyWorkParams(ackStream, fileStream), null);
                }
            }
            //Feldolgozzuk a nyugtát.
            Acknowledgement acknowledgement = mAckParser.Parse(ackFile);

            // Only AcknowledgementValidationException becomes false. Errors from the download, the
            // parser, MoveAcknowledgement or Save go up to the caller.
            try
            {
                //A beérkezett nyugta érvényesítése.
                mAckValidator.ValidateAcknowledgement(acknowledgement, file);
                //A nyugta átmozgatása és rögzítése.
                mDataAdapter.MoveAcknowledgement(acknowledgement, file);
                //Ha a fájl helyben is megvan, Confirmed, különben Archived állapot.
                if (file.FileInfo.Exists)
                {
                    // Confirmed means the document is still on local disk, Archived means it is no
                    // longer there. ArchivesConfirmer uses the same rule.
                    file.Status = FileStatus.Confirmed;
                }
                else
                {
                    file.Status = FileStatus.Archived;
                }
                //A megerősítés dátuma a katalógusbejegyzésből.
                file.ConfirmedDate = catalogEntry.AcknowledgementDate;
                //Adatok mentése
                mDataAdapter.Save(file);
            }
            catch (AcknowledgementValidationException e)
            {
                log.Error(String.Format("Acknowledgement do not match! file={0}", file.FileInfo.FullName), e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Megkeresi és visszaadja a dokumentum katalógusbejegyzését.
        /// </summary>
        /// <param name="file">A keresett fájl.</param>
        /// <returns>A dokumentum katalógusbejegyzése, vagy null.</returns>
        private CatalogEntry GetCatalogEntry(FileMeta file)
        {
            // Tries each stored hash in order, sent as hex text, and returns the first entry the
            // archive knows. No hashes gives null.
            foreach (Hash hash in file.Hash)
            {
                CatalogEntry catalogEntry = mArchivesClient.GetCatalogEntry(ConvertEx.ByteArrayToHexString(hash.HashValue));
                if (catalogEntry != null)
                {
                    return catalogEntry;
                }
            }
            return null;
        }

    }
}
