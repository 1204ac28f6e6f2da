/*
 * Contract for the local store of file metadata rows. It finds a row by content hash or path,
 * lists rows by status, date or deletion, and adds rows from a path, from a catalogue entry
 * missing locally, or from a shell dossier. It also removes, restores and checks rows. Changes are
 * persisted by Save, so callers such as Synchronizer call Save after modifying rows. It also
 * brings in the upload, file, confirm, check and acknowledgement adapter contracts.
 */
using System;
using System.Collections.Generic;
using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.Mass;

namespace Dalbetec.eArchivum {
    public interface IFileManager : IUploadDataAdapter, IFileDataAdapter, IConfirmDataAdapter, ICheckDataAdapter, IAcknowledgementPersister {
        DSFileMeta.FileMetaRow GetFile(Hash hash, bool includeDeleted);

        DSFileMeta.FileMetaRow GetFile(string path);

        IEnumerable<DSFileMeta.FileMetaRow> GetFiles();

        IEnumerable<DSFileMeta.FileMetaRow> GetDeletedFiles();
        
        IEnumerable<DSFileMeta.FileMetaRow> GetFiles(DateTime date, params FileStatus[] status);
        
        IEnumerable<DSFileMeta.FileMetaRow> GetFiles(params FileStatus[] status);

        DSFileMeta.FileMetaRow Add(String path);
        
        DSFileMeta.FileMetaRow Add(MissingFile fileData);

        DSFileMeta.FileMetaRow AddShellDossier(ShellDossier dossier);

        void Remove(DSFileMeta.FileMetaRow fileMeta);
        
        void Restore(DSFileMeta.FileMetaRow fileMeta);

        void Save();

        void Check(IEnumerable<DSFileMeta.FileMetaRow> files, IList<DSFileMeta.FileMetaRow> ok, IList<DSFileMeta.FileMetaRow> missings);
    }
}
