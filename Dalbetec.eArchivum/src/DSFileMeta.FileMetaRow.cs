using System;
using System.Collections.Generic;
using System.IO;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.eArchivum
{
    public partial class DSFileMeta
    {
        public partial class FileMetaRow
        {
            /// <summary>
            /// The file name part of Path.
            /// </summary>
            public string FileName
            {
                get { return System.IO.Path.GetFileName(Path); }
            }

            /// <summary>
            /// The file at Path; setting it stores the file's full path.
            /// </summary>
            public FileInfo FileInfo
            {
                get { return new FileInfo(Path); }
                set { Path = value.FullName; }
            }

            public bool IsDeleted()
            {
                return !IsDeletedNull() && Deleted;
            }

            /// <summary>
            /// A row with a local copy holds the full path; a row known only from the archive (or
            /// whose file is gone) holds the file name alone.
            /// </summary>
            public bool IsLocallyAvailable()
            {
                return System.IO.Path.IsPathRooted(Path);
            }

            public void SetLocallyUnavailable()
            {
                Path = FileName;
            }

            /// <summary>
            /// Adds a Hash row for each algorithm of FileManager.UsedHashAlgorithms, computed from
            /// the file; the row must already be in its table.
            /// </summary>
            public void CreateHash()
            {
                HashDataTable hashTable = ((DSFileMeta)Table.DataSet).Hash;
                foreach (HashAlgorithms algorithm in FileManager.UsedHashAlgorithms)
                {
                    HashRow hashRow = hashTable.NewHashRow();
                    hashRow.HashAlgorithmName = algorithm.ToString();
                    hashRow.HashValue = FileInfo.Hash(algorithm);
                    hashRow.FileMetaRow = this;
                    hashTable.AddHashRow(hashRow);
                }
            }

            /// <summary>
            /// The row's data as the archive client's FileMeta.
            /// </summary>
            public FileMeta CreateFileMeta()
            {
                FileMeta fileMeta = new FileMeta(FileId);
                fileMeta.FileInfo = FileInfo;
                fileMeta.Status = Status;
                fileMeta.SentDate = IsSentDateNull() ? (DateTime?)null : SentDate;
                fileMeta.ConfirmedDate = IsConfirmedDateNull() ? (DateTime?)null : ConfirmedDate;
                fileMeta.AcknowledgementPath = IsAcknowledgementPathNull() ? null : AcknowledgementPath;
                fileMeta.Comment = IsCommentNull() ? null : Comment;
                foreach (HashRow hashRow in GetHashRows())
                {
                    fileMeta.Hash.Add(new Hash((HashAlgorithms)Enum.Parse(typeof(HashAlgorithms), hashRow.HashAlgorithmName), hashRow.HashValue));
                }
                return fileMeta;
            }

            /// <summary>
            /// Takes over the status, dates, path, acknowledgement, comment and hashes of the
            /// archive client's FileMeta.
            /// </summary>
            public void Assign(FileMeta fileMeta)
            {
                Status = fileMeta.Status;
                this["SentDate"] = fileMeta.SentDate.HasValue ? (object)fileMeta.SentDate.Value : DBNull.Value;
                this["ConfirmedDate"] = fileMeta.ConfirmedDate.HasValue ? (object)fileMeta.ConfirmedDate.Value : DBNull.Value;
                // A row known only by its name keeps it unless the file was given another path.
                if (fileMeta.FileInfo != null && fileMeta.FileInfo.FullName != FileInfo.FullName)
                {
                    FileInfo = fileMeta.FileInfo;
                }
                this["AcknowledgementPath"] = (object)fileMeta.AcknowledgementPath ?? DBNull.Value;
                this["Comment"] = (object)fileMeta.Comment ?? DBNull.Value;

                HashDataTable hashTable = ((DSFileMeta)Table.DataSet).Hash;
                foreach (HashRow hashRow in GetHashRows())
                {
                    hashRow.Delete();
                }
                foreach (Hash hash in fileMeta.Hash)
                {
                    HashRow hashRow = hashTable.NewHashRow();
                    hashRow.HashAlgorithmName = hash.HashAlgorithm.ToString();
                    hashRow.HashValue = hash.HashValue;
                    hashRow.FileMetaRow = this;
                    hashTable.AddHashRow(hashRow);
                }
            }
        }
    }
}
