using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Dalbetec.ArchivesClient.Confirmation;
using Dalbetec.Common;
using log4net;
using Dalbetec.ArchivesClient.AcknowledgementParsing;

namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// A bejövő nyugták feldolgozó osztály.
    /// </summary>
    public class ArchivesConfirmer
    {
        /// <summary>
        /// Goes through incoming receipts, finds the document each one refers to by hash, and sets
        /// its status. It counts confirmed, not-found and failed receipts.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ArchivesConfirmer));
        private IConfirmDataAdapter mDataAdapter;
        private IArchivesChecker mArchivesChecker;
        private IAcknowledgementValidator mAcknowledgementValidator;

        /// <summary>
        /// A törzsmodúl példányosítása.
        /// </summary>
        /// <param name="dataAdapter">Az adatelérő példány.</param>
        /// <param name="archivesChecker">Az archívumbeli ellenőrzést végző.</param>
        /// <param name="ackValidator">A nyugta érvényesség ellenőrzése.</param>
        public ArchivesConfirmer(IConfirmDataAdapter dataAdapter, IArchivesChecker archivesChecker, IAcknowledgementValidator ackValidator)
        {
            mDataAdapter = dataAdapter;
            mArchivesChecker = archivesChecker;
            mAcknowledgementValidator = ackValidator;
        }

        /// <summary>
        /// A beérkezett nyugták feldolgozása: a nyugták azonosítása és
        /// a hivatkozott dokumentumok állapotának frissítése.
        /// </summary>
        /// <param name="ackEnumerator">Az archívum nyugták felsorolása.</param>
        /// <param name="asyncOperation"> Lekérdezés a végzett munkáról.</param>
        /// <returns>A megerősített, a nem talált és a hibás nyugták száma.</returns>
		public ConfirmResult Confirm(IAcknowledgementEnumerator ackEnumerator, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            log.DebugFormat("Begin: ConfirmAll()");

            //  Dokumentumok számláló inicializálása;
            int confirmCount = 0;
            int notFoundCount = 0;
            int errorCount = 0;

            try
            {
                // The caller's operation is wrapped before being passed to the enumerator. The
                // wrapper only forwards Cancelled and progress.
                AckEnumeratorAsyncOperation ackAsyncOperation = null;
                if(asyncOperation != null)
                {
                    ackAsyncOperation = new AckEnumeratorAsyncOperation(asyncOperation);
                }

                Acknowledgement acknowledgement = null;
                // A null from NextAcknowledgement ends the loop. That happens when the enumerator
                // runs out or the operation is cancelled.
                while ((acknowledgement = NextAcknowledgement(ackEnumerator, ackAsyncOperation)) != null)
                {                    
                	// If the operation has been cancelled
                    if (asyncOperation != null && asyncOperation.Cancelled)
                    {
                        return new ConfirmResult(confirmCount, notFoundCount, errorCount);
                    }

                    try
                    {
                        //Keressük nyugtában szereplő hivatkozásokat.
                        FileMeta file = mDataAdapter.GetFileMeta(acknowledgement.HashAlgorithm, acknowledgement.ReferencedFileHash);

                        //Ha nem található akkor jön a következő nyugta.
                        if (file == null)
                        {
                            notFoundCount++;
                            log.DebugFormat("No document found for acknowledgement: {0})", acknowledgement.File.FullName);
                            // A receipt with no matching document is not marked processed, so the
                            // enumerator can offer it again on a later run.
                            continue;
                        }
                        // A document that is already confirmed or archived counts as confirmed
                        // again and is not changed, but the receipt is still marked processed.
                        if (file.Status == FileStatus.Confirmed || file.Status == FileStatus.Archived)
                        {
                            //Korábban Hiteles státuszba került!
                            confirmCount++;
                            log.DebugFormat("File alerady confirmed: {0})", file.FileInfo.FullName);
                        }
                        else
                        {
                            // The old comment is cleared here. It is saved only if the later
                            // branch calls Save, which the successful retry path does not do.
                            file.Comment = null;	//Regi komment torlese.
                            //A nyugtában hivatkozott dokumentum lehet Hiteles/Hiteltelen.
                            if (acknowledgement.RetryNotice)
                            {
                                ConfirmByRetryNotice(file, ref confirmCount);
                            }
                            else
                            {
                                ConfirmByAcknowledgement(acknowledgement, file, ref confirmCount);
                            }
                        }
                        //Feldolgozottnak jelöljük a nyugtát.
                        ackEnumerator.SetProcessed(acknowledgement);
                    }
                    catch (Exception e)
                    {
                        errorCount++;
                        // Reading acknowledgement.File.FullName can itself throw. In that case the
                        // original error is logged without the path.
                        try
                        {
                            log.Error("Error while processing acknowledgement: " + acknowledgement.File.FullName, e);
                        }
                        catch (Exception pathException)
                        {
                            log.Error("Error while processing acknowledgement", e);
                            log.Error("Unable to get acknowledgement path", pathException);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Error: ConfirmAll()", e);
                // throw e resets the stack trace of the exception to this line.
                throw e;
            }
            finally
            {
                log.DebugFormat("End: ConfirmAll()");
            }
            return new ConfirmResult(confirmCount, notFoundCount, errorCount);
        }

        /// <summary>
        /// Returns the next receipt, or null when there are none left or the operation is
        /// cancelled. Errors from Next are logged and the call is retried. If Next keeps throwing,
        /// the loop never ends.
        /// </summary>
        private Acknowledgement NextAcknowledgement(IAcknowledgementEnumerator acknowledgements, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
        {
            /*
             * Since acknowledgements.Next() might throw an exception, the next
             * acknowledgement is tried, however no exit point is guaranteed, thus
             * this function may get into a never-ending loop.
             */
            while (true)
            {
                try
                {
                    Acknowledgement acknowledgement = acknowledgements.Next(asyncOperation);
                    if (asyncOperation != null && asyncOperation.Cancelled)
                    {
                        return null;
                    }
                    // A következő nyugta, vagy null, ha nincs több.
                    return acknowledgement;
                }
                catch (Exception e)
                {
                    log.Error("Error while getting next acknowledgement from datasource", e);
                }
            }
        }

        private void ConfirmByRetryNotice(FileMeta file, ref int confirmCount)
        {
            log.Debug("Retry notification found.");
            //Retry notification.
            if (mArchivesChecker.CheckAFile(file))
            {
                confirmCount++;
            }
            else
            {
                log.Debug("File is not found in archives.");
                // If check failed, file was not found anymore -> Error
                file.Status = FileStatus.Error;
                mDataAdapter.Save(file);
            }
        }

        private void ConfirmByAcknowledgement(Acknowledgement acknowledgement, FileMeta file, ref int confirmCount)
        {
            //Valódi Hiteles Nyugta.
            if (acknowledgement.Positive)
            {
                try
                {
                    mAcknowledgementValidator.ValidateAcknowledgement(acknowledgement, file);
                }
                catch (AcknowledgementValidationException e)
                {
                    log.Error(String.Format("Acknowledgement do not match! file={0}", file.FileInfo.FullName), e);
                    // A validation mismatch saves Error and returns before MoveAcknowledgement and
                    // before confirmCount changes. The receipt is still marked processed by the
                    // caller.
                    file.Status = FileStatus.Error;
                    mDataAdapter.Save(file);
                    return;
                }
            }

            mDataAdapter.MoveAcknowledgement(acknowledgement, file);
            if (acknowledgement.Positive)
            {
                log.Debug("Acknowledgement found");
                if (file.FileInfo.Exists)
                {
                    file.Status = FileStatus.Confirmed;
                }
                else
                {
                    file.Status = FileStatus.Archived;
                }

                // Uses local time now, unlike CheckAFile, which takes the date from the catalog
                // entry.
                file.ConfirmedDate = DateTime.Now;
                confirmCount++;
            }
            // A nyugta negatív, ami archiválási hibát jelez.
            else
            {
                log.Debug("Error message found");
                file.Status = FileStatus.Error;
            }

            mDataAdapter.Save(file);
        }

        /// <summary>
        /// Passes cancellation and progress through to the caller's operation. It adds no behaviour
        /// of its own.
        /// </summary>
        private class AckEnumeratorAsyncOperation : IAsyncOperation<ProgressChangedEventArgs>
        {
            private IAsyncOperation<ProgressChangedEventArgs> mAsyncOperation;

            public AckEnumeratorAsyncOperation(IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
            {
                mAsyncOperation = asyncOperation;
            }

            #region IAsyncOperation<ProgressChangedEventArgs> Members

            public bool Cancelled
            {
                get { return mAsyncOperation.Cancelled; }
            }

            public void PostProgressChanged(ProgressChangedEventArgs progressChangedEventArgs)
            {
                mAsyncOperation.PostProgressChanged(progressChangedEventArgs);
            }

            #endregion
        }
    }
}
