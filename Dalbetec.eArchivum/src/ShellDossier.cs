/*
 * Builds a dossier around a set of content files and saves it to disk. Callers fill Documents and
 * DossierMetaData. Save then creates a new dossier through the session, sets its title, stores the
 * metadata under the "Metadata" key, inserts each document Base64-transformed in list order, and
 * writes it to the given path. Title and FullPath are assigned by Save, so they stay null until it
 * is called. CalculateContentSize and ComputeContentHash read the same document list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using System.Security.Cryptography;
using Dalbetec.Security.Cryptography;
using Dalbetec.XSign4Net;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.ArchivesClient.Metadata.Mireg;
using Dalbetec.Common;
using Dalbetec.ArchivesClient;

namespace Dalbetec.eArchivum {
    /// <summary>
    /// Shell dossier-t letrehoz egy tartalomhoz.
    /// </summary>
    public class ShellDossier {
        private static readonly ILog log = LogManager.GetLogger(typeof(ShellDossier));

        /// <summary>
        /// Assigned only after the dossier has been saved, so it stays null if saving throws.
        /// </summary>
        private string mPath;
        /// <summary>
        /// Assigned before the dossier is saved, so it can hold a value even when saving fails.
        /// </summary>
        private string mTitle;

        private DefaultDossierMetaData mDossierMetaData;
        /// <summary>
        /// Documents returns this list itself, and callers add content to it directly; its order
        /// fixes both the insertion order and the hash.
        /// </summary>
        private List<FileInfo> mContent;
        private XSignSession mXSign;

        public ShellDossier(XSignSession xSign) {
            mContent = new List<FileInfo>();
            mDossierMetaData = new DefaultDossierMetaData();
            mXSign = xSign;
        }

        public List<FileInfo> Documents {
            get { return mContent; }
        }

        public DefaultDossierMetaData DossierMetaData {
            get { return mDossierMetaData; }
        }

        /// <summary>
        /// Dossier teljes eleresi utja.
        /// </summary>
        public string FullPath {
            get { return mPath; }
        }

        /// <summary>
        /// Dossier cime.
        /// </summary>
        public string Title {
            get { return mTitle; }
        }

        /// <summary>
        /// Tartalom meretek osszege.
        /// </summary>
        public long CalculateContentSize() {
            // Sums the byte lengths of the current content files; an empty list gives 0. For
            // example, files of 100 and 250 bytes give 350.
            long size = 0;

            foreach (FileInfo item in mContent) {
                size += item.Length;
            }

            return size;
        }

        /// <summary>
        /// Tartalom (metaadatokon kivul) hasha. Minden tartalom osszeallitasa konkatenalasaval, maj
        /// a konkatenalt adaton a teljes hash kiszamitasa. A tartalom sorrendje meghatarozott, SHA1 minden esetben.
        /// </summary>
        /// <returns></returns>
        public byte[] ComputeContentHash() {
            // Each file is hashed with SHA1, giving 20 bytes per file. The digests are
            // concatenated in list order and hashed again, so three files give a 60-byte input.
            // Reordering the files changes the result, and an empty list hashes an empty array.
            List<byte> concatenatedHashes = new List<byte>();
            byte[] hash;

            //implementation detail: SHA1 minden esetben az ES3 keszitesnel
            foreach (var item in mContent) {
                byte[] itemHash = item.Hash(HashAlgorithms.SHA1);
                log.DebugFormat("Content SHA1 hash: {0}", ConvertEx.ByteArrayToHexString(itemHash));
                concatenatedHashes.AddRange(itemHash);
            }

            HashAlgorithm hashAlg = HashAlgorithmFactory.CreateHashAlgorithm(HashAlgorithms.SHA1);
            hash = hashAlg.ComputeHash(concatenatedHashes.ToArray());
            log.DebugFormat("All Content SHA1 hash: {0}", ConvertEx.ByteArrayToHexString(hash));

            return hash;
        }

        /// <summary>
        /// Dossier mentese.
        /// </summary>
        /// <param name="path">A fajl eleresi utja.</param>
        public void Save(string path, string dossierTitle) {
            if (log.IsDebugEnabled) {
                log.DebugFormat("Start: Save (path={0}, dossierTitle={1})", path, dossierTitle);
            }

            try {
                log.Debug("XSignDossier létrehozása");

                //Dossier létrehozása
                using (ES3Dossier es3Dossier = mXSign.NewDossier()) {
                    //dossier cime
                    if (!String.IsNullOrEmpty(dossierTitle)) {
                        // A non-empty title is used as given for both the dossier and Title.
                        mTitle = dossierTitle;
                        es3Dossier.Title = dossierTitle;
                    } else {
                        log.Debug("dossierTitle is null or empty string, using filename...");
                        // Without a title, the file name of the target path is used. For example,
                        // "out\\case.es3" gives "case.es3".
                        mTitle = System.IO.Path.GetFileName(path);
                        es3Dossier.Title = mTitle;
                    }

                    log.Debug("Dossier metadata létrehozása");

                    IDictionary<string, MetaDataValue> metaData = new Dictionary<string, MetaDataValue>();
                    // SearchParameters.Match reads this entry back under the same "Metadata" key.
                    // The metadata XML is built at this point, so later changes to DossierMetaData
                    // do not affect this dossier.
                    metaData.Add("Metadata", new MetaDataValue { DisplayName = null, Value = mDossierMetaData.BuildArchivesMeta() });

                    es3Dossier.MetaData = metaData;

                    //Dokumentumok beillesztese
                    foreach (FileInfo item in mContent) {
                        if (log.IsDebugEnabled) {
                            log.DebugFormat("Dokumentum beillesztése: {0}", item.FullName);
                        }

                        // Documents are inserted in the order of the Documents list.
                        es3Dossier.InsertDocument(item.FullName, Transformations.Base64);
                    }

                    //mentes
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("XSignDossier mentése: {0}", path);
                    }

                    es3Dossier.Save(path);

                    // Recorded only once the dossier file has been written.
                    mPath = path;
                }
            } catch (XSignException xe) {
                // Only XSign errors are logged here before being rethrown; other exceptions
                // propagate without this log entry.
                log.Error(String.Format("Error: CreateShellDossier (path={0}, dossierTitle={1})", path, dossierTitle), xe);
                throw xe;
            } finally {
                // The end of the operation is logged whether Save succeeded or threw.
                if (log.IsDebugEnabled) {
                    log.DebugFormat("End: CreateShellDossier (path={0}, dossierTitle={1})", path, dossierTitle);
                }
            }
        } //Save vege
    }
}
