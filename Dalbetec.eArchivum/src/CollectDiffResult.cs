/*
 * Holds the outcome of comparing a catalogue with the local file store. MissingFromLocal collects
 * catalogue entries with no local row, as MissingFile; MissingFromServer collects local rows
 * absent from the catalogue. Both lists are created empty by the constructor and callers fill them
 * through the getters.
 */
using System.Collections.Generic;

namespace Dalbetec.eArchivum
{
    public class CollectDiffResult
    {
        private List<MissingFile> mMissingFromLocal;
        private List<DSFileMeta.FileMetaRow> mMissingFromServer;

        public CollectDiffResult()
        {
            mMissingFromLocal = new List<MissingFile>();
            mMissingFromServer = new List<DSFileMeta.FileMetaRow>();
        }

        public List<MissingFile> MissingFromLocal
        {
            get { return mMissingFromLocal; }
        }

        public List<DSFileMeta.FileMetaRow> MissingFromServer
        {
            get { return mMissingFromServer; }
        }
    }
}
