/*
 * Builds by hand a typed DataSet that holds the local register. A FileMeta table has one row per
 * file, and a Hash table holds that file's hashes, linked on FileId. Each table class defines its
 * column schema and overrides the DataTable factory hooks, so clones and new rows come out as the
 * typed classes. The row classes wrap column access in typed properties. The relation is added
 * only after both tables exist, and its cascade rule means deleting a FileMeta row also deletes
 * its Hash rows. Optional columns are read through a guard that throws StrongTypingException on
 * DBNull, so callers should test the Is...Null methods first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.Security.Cryptography;

namespace Dalbetec.eArchivum
{
    /// <summary>
    /// The local register (filemeta.xml): table FileMeta, one row per registered e-file, and
    /// table Hash, the hashes of each file (FileMeta_Hash relation on FileId). Typed access in the
    /// form of a designer-made typed DataSet; ReadXml/WriteXml keep it in the XML file.
    /// </summary>
    public partial class DSFileMeta : DataSet
    {
        private FileMetaDataTable mFileMeta;
        private HashDataTable mHash;

        public DSFileMeta()
        {
            DataSetName = "DSFileMeta";
            mFileMeta = new FileMetaDataTable();
            mHash = new HashDataTable();
            Tables.Add(mFileMeta);
            Tables.Add(mHash);
            // The parent column has to be unique, which holds because FileId is the FileMeta
            // primary key. Adding the relation also puts a foreign-key constraint on Hash.FileId,
            // so a Hash row must point to an existing file.
            DataRelation relation = new DataRelation("FileMeta_Hash", mFileMeta.FileIdColumn, mHash.FileIdColumn);
            Relations.Add(relation);
            // ChildKeyConstraint exists only once the relation has been added, so this line must
            // follow Relations.Add; Cascade removes a file's Hash rows when its FileMeta row is
            // deleted.
            relation.ChildKeyConstraint.DeleteRule = Rule.Cascade;
        }

        public FileMetaDataTable FileMeta
        {
            get { return mFileMeta; }
        }

        public HashDataTable Hash
        {
            get { return mHash; }
        }

        public class FileMetaDataTable : TypedTableBase<FileMetaRow>
        {
            public FileMetaDataTable()
            {
                TableName = "FileMeta";
                DataColumn fileId = Columns.Add("FileId", typeof(int));
                // With seed 1 and the default step of 1, new rows are numbered 1, 2, 3 by the
                // table itself, which is why the row's FileId has no setter.
                fileId.AutoIncrement = true;
                fileId.AutoIncrementSeed = 1;
                fileId.AllowDBNull = false;
                Columns.Add("Path", typeof(string));
                // Kept as an int that the row casts to FileStatus, so the stored data holds the
                // enum's number rather than its name.
                Columns.Add("Status", typeof(int));
                Columns.Add("SentDate", typeof(DateTime));
                Columns.Add("ConfirmedDate", typeof(DateTime));
                Columns.Add("AcknowledgementPath", typeof(string));
                Columns.Add("Comment", typeof(string));
                Columns.Add("Deleted", typeof(bool));
                Columns.Add("ContentHashValue", typeof(byte[]));
                // Enables FindByFileId and rejects a second row with the same FileId.
                PrimaryKey = new DataColumn[] { fileId };
            }

            public DataColumn FileIdColumn { get { return Columns["FileId"]; } }

            public FileMetaRow NewFileMetaRow()
            {
                // NewRow goes through NewRowFromBuilder below, so the cast always holds; the row
                // stays detached until AddFileMetaRow.
                return (FileMetaRow)NewRow();
            }

            public void AddFileMetaRow(FileMetaRow row)
            {
                Rows.Add(row);
            }

            public FileMetaRow FindByFileId(int fileId)
            {
                // Returns null when no row has that id.
                return (FileMetaRow)Rows.Find(fileId);
            }

            /// <summary>
            /// Called when the table is cloned, so a copy is again a FileMetaDataTable.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new FileMetaDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(FileMetaRow);
            }

            /// <summary>
            /// Every row the table creates comes from here, which is what makes the casts to
            /// FileMetaRow elsewhere valid.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FileMetaRow(builder);
            }
        }

        public class HashDataTable : TypedTableBase<HashRow>
        {
            public HashDataTable()
            {
                TableName = "Hash";
                // There is no primary key here: a file may have any number of hash rows.
                Columns.Add("FileId", typeof(int)).AllowDBNull = false;
                Columns.Add("HashAlgorithmName", typeof(string));
                Columns.Add("HashValue", typeof(byte[]));
            }

            public DataColumn FileIdColumn { get { return Columns["FileId"]; } }

            public HashRow NewHashRow()
            {
                return (HashRow)NewRow();
            }

            public void AddHashRow(HashRow row)
            {
                Rows.Add(row);
            }

            protected override DataTable CreateInstance()
            {
                return new HashDataTable();
            }

            protected override Type GetRowType()
            {
                return typeof(HashRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new HashRow(builder);
            }
        }

        public partial class FileMetaRow : DataRow
        {
            internal FileMetaRow(DataRowBuilder builder) : base(builder) { }

            public int FileId
            {
                get { return (int)this["FileId"]; }
            }

            /// <summary>
            /// Path and Status do not use the Get guard, so a DBNull value makes their casts throw
            /// InvalidCastException rather than StrongTypingException.
            /// </summary>
            public string Path
            {
                get { return (string)this["Path"]; }
                set { this["Path"] = value; }
            }

            public FileStatus Status
            {
                get { return (FileStatus)(int)this["Status"]; }
                set { this["Status"] = (int)value; }
            }

            public DateTime SentDate
            {
                get { return Get<DateTime>("SentDate"); }
                set { this["SentDate"] = value; }
            }

            public DateTime ConfirmedDate
            {
                get { return Get<DateTime>("ConfirmedDate"); }
                set { this["ConfirmedDate"] = value; }
            }

            public string AcknowledgementPath
            {
                get { return Get<string>("AcknowledgementPath"); }
                set { this["AcknowledgementPath"] = value; }
            }

            public string Comment
            {
                get { return Get<string>("Comment"); }
                set { this["Comment"] = value; }
            }

            public bool Deleted
            {
                get { return Get<bool>("Deleted"); }
                set { this["Deleted"] = value; }
            }

            public byte[] ContentHashValue
            {
                get { return Get<byte[]>("ContentHashValue"); }
                set { this["ContentHashValue"] = value; }
            }

            /// <summary>
            /// Callers test with these before reading the guarded properties; only the two string
            /// columns can be set back to null this way.
            /// </summary>
            public bool IsSentDateNull() { return IsNull("SentDate"); }
            public bool IsConfirmedDateNull() { return IsNull("ConfirmedDate"); }
            public bool IsAcknowledgementPathNull() { return IsNull("AcknowledgementPath"); }
            public void SetAcknowledgementPathNull() { this["AcknowledgementPath"] = DBNull.Value; }
            public bool IsCommentNull() { return IsNull("Comment"); }
            public void SetCommentNull() { this["Comment"] = DBNull.Value; }
            public bool IsDeletedNull() { return IsNull("Deleted"); }
            public bool IsContentHashValueNull() { return IsNull("ContentHashValue"); }

            public HashRow[] GetHashRows()
            {
                // The relation is found by name and exists only when the table sits in a
                // DSFileMeta, whose constructor adds it.
                return (HashRow[])GetChildRows(Table.ChildRelations["FileMeta_Hash"]);
            }

            /// <summary>
            /// Reading a null column throws StrongTypingException, as in a designer-made typed row.
            /// </summary>
            private T Get<T>(string column)
            {
                if (IsNull(column))
                {
                    throw new StrongTypingException(string.Format("The value for column '{0}' in table 'FileMeta' is DBNull.", column), null);
                }
                // T has to match the column's stored type, e.g. Get<DateTime> for SentDate or
                // Get<byte[]> for ContentHashValue.
                return (T)this[column];
            }
        }

        public class HashRow : DataRow
        {
            internal HashRow(DataRowBuilder builder) : base(builder) { }

            public int FileId
            {
                get { return (int)this["FileId"]; }
                set { this["FileId"] = value; }
            }

            public string HashAlgorithmName
            {
                get { return (string)this["HashAlgorithmName"]; }
                set { this["HashAlgorithmName"] = value; }
            }

            public byte[] HashValue
            {
                get { return (byte[])this["HashValue"]; }
                set { this["HashValue"] = value; }
            }

            public FileMetaRow FileMetaRow
            {
                // Null when no FileMeta row carries this FileId; setting a parent copies its
                // FileId into this row.
                get { return (FileMetaRow)GetParentRow(Table.ParentRelations["FileMeta_Hash"]); }
                set { SetParentRow(value, Table.ParentRelations["FileMeta_Hash"]); }
            }
        }
    }
}
