/*
 * Abstract base for enumerators that hand out parsed acknowledgements one at a time, report
 * progress and let callers mark acknowledgements as processed. Subclasses implement Next,
 * SetProcessed and Dispose. They must set mCount and advance mCurrentIndex, which Count and
 * CreateProgressChangedEventArgs read, and set mDisposed, which makes Count throw.
 */
using System;
using System.IO;
using System.ComponentModel;
using Dalbetec.Common;
using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Confirmation {
    public abstract class AcknowledgementEnumerator : IAcknowledgementEnumerator {
        protected int mCount;
        protected int mCurrentIndex;
        protected bool mDisposed;
        protected IAcknowledgementParser mAcknowledgementParser;

        public AcknowledgementEnumerator (IAcknowledgementParser acknowledgementParser) {
            mAcknowledgementParser = acknowledgementParser;
            mDisposed = false;
        } 

        #region IAcknowledgementDataSource Members

        public abstract Acknowledgement Next(IAsyncOperation<ProgressChangedEventArgs> asyncOperation);

        public abstract void SetProcessed(Acknowledgement acknowledgement);

        #endregion

        #region IDisposable Members
        public abstract void Dispose();
        #endregion IDisposable Members

        #region Body

        /// <summary>
        /// Accepts only paths whose extension is exactly .et3, .es3 or .html. The comparison is
        /// case-sensitive, so "x.ET3" is rejected, and a path with no extension gives an empty
        /// string and is rejected too.
        /// </summary>
        protected bool IsAcknowledgementAttachment(string filePath) {
            string extension = Path.GetExtension(filePath);
            return !String.IsNullOrEmpty(extension) &&
                   (extension == ".et3" || extension == ".es3" || extension == ".html");
        }

        public int Count {
            get {
                if (mDisposed) {
                    throw new ObjectDisposedException("AcknowledgementDataSource");
                }
                return mCount;
            }
        }

        /// <summary>
        /// Helyi segédfüggvény a ProgressChangedEventArgs példányok létrehozásához
        /// belsőleg használja a <see cref="mCurrentIndex"/> és <see cref="mCount"/> mezőt.
        /// </summary>
        /// <returns></returns>
        protected ProgressChangedEventArgs CreateProgressChangedEventArgs() {
            // Gives an integer percentage of items passed so far: index 3 of 8 gives 300 / 8 = 37.
            // mCount must be non-zero here; the file enumerator meets this by calling it only
            // after a successful MoveNext.
            return new ProgressChangedEventArgs((mCurrentIndex * 100) / mCount, null);
        }
        
        #endregion
    }
}
