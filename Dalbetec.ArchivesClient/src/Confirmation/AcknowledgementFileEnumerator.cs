/*
 * Walks a collection of file paths, skips those whose extension is not an acknowledgement type and
 * parses each match into an Acknowledgement, posting progress and honouring cancellation through
 * the optional async operation. Callers call Next until it returns null, call SetProcessed for
 * each acknowledgement they handled, and then call Dispose. Only at Dispose are the marked paths
 * removed from the supplied collection, and only if it is writable. Removal waits until then
 * because the collection is being enumerated while Next is in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Dalbetec.Common;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using log4net;
using System.IO;

namespace Dalbetec.ArchivesClient.Confirmation {
    public class AcknowledgementFileEnumerator : AcknowledgementEnumerator {
        private static readonly ILog log = LogManager.GetLogger(typeof(AcknowledgementFileEnumerator));

        private IEnumerator<string> mImpl;
        private ICollection<string> mAcknowledgementPaths;

        List<string> mMark4Remove;

        public AcknowledgementFileEnumerator(ICollection<string> acknowledgementPaths, IAcknowledgementParser acknowledgementParser) 
            : base(acknowledgementParser) {
            mAcknowledgementPaths = acknowledgementPaths;
            mImpl = acknowledgementPaths.GetEnumerator();
            mMark4Remove = new List<string>();
            mCount = acknowledgementPaths.Count;
            mCurrentIndex = 0;
        }

        #region IAcknowledgementEnumerator implementation
        public override Acknowledgement Next(IAsyncOperation<ProgressChangedEventArgs> asyncOperation) {
            if (mDisposed) {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }

            log.Debug("Searching for the next acknowledgement in the collection");
            // Every path counts toward progress, skipped ones included, so progress reflects
            // position in the collection rather than the number of acknowledgements found.
            while (mImpl.MoveNext()) {
                mCurrentIndex++;
                if (asyncOperation != null) {
                    // Cancellation is checked after MoveNext, so the path just reached is consumed
                    // without being parsed. Null is returned just as at the end of the collection,
                    // so the caller can tell the two apart only through Cancelled.
                    if (asyncOperation.Cancelled) {
                        return null;
                    }
                    asyncOperation.PostProgressChanged(CreateProgressChangedEventArgs());
                }
                if (IsAcknowledgementAttachment(mImpl.Current)) {
                    log.DebugFormat("Found acknowledgement: {0}", mImpl.Current);
                    return mAcknowledgementParser.Parse(new FileInfo(mImpl.Current));
                }
                else {
                    log.DebugFormat("Not an acknowledgement: {0}", mImpl.Current);
                }
            }
            log.Debug("End of collection.");
            return null;
        }

        public override void SetProcessed(Acknowledgement acknowledgement) {
            if (mDisposed) {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }
       
            // Only the full path is recorded here; the collection stays untouched until Dispose.
            mMark4Remove.Add(acknowledgement.File.FullName);
            log.DebugFormat("Acknowledgement is marked for removable: {0}", acknowledgement.File.FullName);
        }
        #endregion

		#region IDisposable implementation

		public override void Dispose() {
            // A second Dispose throws rather than being ignored.
            if (mDisposed) {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }
            
            log.Debug("Disposing");

		    if (!mAcknowledgementPaths.IsReadOnly) {
		        foreach (string acknowledgementPath in mMark4Remove) {
		            try {
		                mAcknowledgementPaths.Remove(acknowledgementPath);
		            } catch (Exception ex) {
		                log.Error(string.Format("Error while removing path {0}", acknowledgementPath), ex);
		            }

		            log.DebugFormat("Acknowledgement is removed from collection: {0}", acknowledgementPath);
		        }
		    }

		    mDisposed = true;
            log.Debug("Disposed.");
        }
		#endregion
	}
}
