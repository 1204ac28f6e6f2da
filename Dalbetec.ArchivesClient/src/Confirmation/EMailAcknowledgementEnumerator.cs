#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using log4net;

using Dalbetec.ArchivesClient;
using Dalbetec.ArchivesClient.AcknowledgementParsing;
using Dalbetec.Common;
using Dalbetec.IO;

using OpenPop.Pop3;
using OpenPop.Pop3.Exceptions;
using OpenPop.Mime;

#endregion

namespace Dalbetec.ArchivesClient.Confirmation
{
    /// <summary>
    ///   Represents a list of archives acknowledgement files in e-mails.
    /// </summary>
    /// <remarks>
    ///   Processed e-mails are marked as deleted and removed on disconnecting
    ///   (this class is <c>IDisposable</c>).
    /// </remarks>
    public class EMailAcknowledgementEnumerator : AcknowledgementEnumerator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EMailAcknowledgementEnumerator));

        /// <summary>
        ///   Current POP3 e-mail message.
        /// </summary>
        private OpenPop.Mime.Message mCurrentMessage;

        /// <summary>
        ///   POP3 connection.
        /// </summary>
        private Pop3Client mPOPClient;

        /// <summary>
        ///   Current archives acknowledgement (temporary file).
        /// </summary>
        private Acknowledgement mCurrent;

        /// <summary>
        ///   For managing temporary files.
        /// </summary>
        private TempFileManager mTempFileManager;        

        /// <summary>
        /// If <c>true</c>, e-mails are deleted after successfully processing.
        /// </summary>
        private bool mDeleteEmails;

        /// <summary>
        ///   Dictionary containing indexes of POP3 messages to delete on
        ///   closing.
        /// </summary>
        private Dictionary<Acknowledgement, int> mIndexes;

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the EMailAcknowledgementEnumerator
        ///   class.
        /// </summary>
        /// <param name="pop3ServerAddress">
        ///   * POP3 parameters including server name, port, useranme and
        ///   password.
        /// </param>
        /// <param name="pop3ServerPort"></param>
        /// <param name="pop3UserName"></param>
        /// <param name="pop3Password"></param>
        /// <param name="useSsl"></param>
        /// <param name="acknowledgementParser">
        ///   * Acknowledgement parser to use.
        /// </param>
        /// <param name="ackTempDir">
        ///   * Acknowledgement temporary directory.
        /// </param>
        public EMailAcknowledgementEnumerator(string pop3ServerAddress, int pop3ServerPort, string pop3UserName, string pop3Password, bool useSsl, IAcknowledgementParser acknowledgementParser, DirectoryInfo ackTempDir)
            : this(pop3ServerAddress, pop3ServerPort, pop3UserName, pop3Password, useSsl, acknowledgementParser, ackTempDir, true)
        { 
        }

        /// <summary>
        ///   Initializes a new instance of the EMailAcknowledgementEnumerator
        ///   class.
        /// </summary>
        /// <param name="pop3ServerAddress">
        ///   * POP3 parameters including server name, port, useranme and
        ///   password.
        /// </param>
        /// <param name="pop3ServerPort"></param>
        /// <param name="pop3UserName"></param>
        /// <param name="pop3Password"></param>
        /// <param name="useSsl"></param>
        /// <param name="acknowledgementParser">
        ///   * Acknowledgement parser to use.
        /// </param>
        /// <param name="ackTempDir">
        ///   * Acknowledgement temporary directory.
        /// </param>
        /// <param name="deleteEmails">
        ///   If <c>true</c>, e-mails are deleted after successfully processing.
        /// </param>
        public EMailAcknowledgementEnumerator(string pop3ServerAddress, int pop3ServerPort, string pop3UserName, string pop3Password, bool useSsl, IAcknowledgementParser acknowledgementParser, DirectoryInfo ackTempDir, bool deleteEmails)
            : base(acknowledgementParser)
        {
            // The temp directory is cleared before connecting, so files left by an earlier run are
            // gone even if connecting or login then fails; exceptions other than the four POP3
            // ones caught below propagate unwrapped.
            try
            {
                mDeleteEmails = deleteEmails;
                mPOPClient = new Pop3Client();
                mTempFileManager = new TempFileManager(ackTempDir.FullName);
                mTempFileManager.ClearAll();

                log.DebugFormat("Connecting: {0}:{1}", pop3ServerAddress, pop3ServerPort);
                mPOPClient.Connect(pop3ServerAddress, pop3ServerPort, useSsl);
                log.DebugFormat("Authenticating: {0}", pop3UserName);
                mPOPClient.Authenticate(pop3UserName, pop3Password);

                // POP3 message numbers run from 1 to mCount; Next increments mCurrentIndex before
                // fetching, so starting at 0 makes the first fetch message 1 and the last fetch
                // message mCount.
                mCount = mPOPClient.GetMessageCount();
                log.DebugFormat("Number of e-mail messages: {0}", mCount);
                mCurrentIndex = 0;

                mIndexes = new Dictionary<Acknowledgement, int>();
                mCurrent = null;
            }
            catch (PopServerNotAvailableException e)
            {
                log.Error("Error: EMailAcknowledgementDataSource()", e);
                throw new DownloadException("A pop3 kiszolgáló nem elérhető.", pop3ServerAddress, pop3ServerPort, pop3UserName);
            }
            catch (PopServerNotFoundException e)
            {
                log.Error("Error: EMailAcknowledgementDataSource()", e);
                throw new DownloadException("Nincs ilyen pop3 kiszolgáló.", pop3ServerAddress, pop3ServerPort, pop3UserName);
            }
	        catch (InvalidLoginException e)
  	        {
                log.Error("Error: EMailAcknowledgementDataSource()", e);
                throw new DownloadException("Hibás felhasználói név.", pop3ServerAddress, pop3ServerPort, pop3UserName);
	        }
	        catch (PopServerLockedException e)
		    {
                log.Error("Error: EMailAcknowledgementDataSource()", e);
                throw new DownloadException(string.Format("A {0} felhasználó postafiókja zárolva van. Ellenőrizze, hogy be van e jelentkezve egy másik kliensből, majd próbálja újra a letöltést.", pop3UserName), pop3ServerAddress, pop3ServerPort, pop3UserName);
		    }
        }
        #endregion

        #region IAcknowledgementEnumerator members

        /// <summary>
        ///   Deletes temporary files (which must not be used after disposing).
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose throws rather than returning, so callers must dispose exactly once.
            if (mDisposed)
            {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }

            log.Debug("Deleting temporary files.");
            // Only the file of the acknowledgement most recently returned by Next is deleted here;
            // earlier ones were removed by later Next calls.
            RemoveTmpFile();

            log.DebugFormat("Disconnecting from Pop3 server (+ deleting marked e-mails).");
            try
            {
                // Disconnecting is what makes the server remove the messages marked by
                // SetProcessed; a failure here is only logged, and the marked mails may then
                // remain on the server.
                mPOPClient.Disconnect();
            }
            catch (Exception e)
            {
                log.Warn("Error while closing POP3 connection", e);
            }

            mDisposed = true;
            log.Debug("Disposed.");
        }
        #endregion

        #region Private methods

        /// <summary>
        ///   Remove temporary file.
        /// </summary>
        private void RemoveTmpFile()
        {
            // mCurrent is null before the first acknowledgement is found, and its file may already
            // have been moved or deleted by the caller.
            if (mCurrent != null && mCurrent.File != null && mCurrent.File.Exists)
            {
                try
                {
                    log.DebugFormat("Deleting file: {0}", mCurrent.File.FullName);
                    mCurrent.File.Delete();
                }
                catch (Exception e)
                {
                    log.WarnFormat("Unable to delete file: {0}", mCurrent.File.FullName);
                    log.Warn(e);
                }
            }
        }

        #endregion

        #region IAcknowledgementStore members

        /// <summary>
        ///   Next acknowledgement.
        /// </summary>
        /// <param name="asyncOperation">
        ///   Asynchronous operation (or null).
        /// </param>
        /// <returns>Next acknowledgement in the e-mail collection.</returns>
        public override Acknowledgement Next(IAsyncOperation<System.ComponentModel.ProgressChangedEventArgs> asyncOperation)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }

            // The previous acknowledgement's temporary file is deleted on each call, so callers
            // must finish with (or move) a returned file before asking for the next one.
            RemoveTmpFile();
            log.Debug("Searching for next acknowledgement in e-mail collection.");

            while (mCurrentIndex < mCount)
            {
                // Incremented before any work so a cancelled or skipped message is not retried;
                // e.g. with mCount 3 the loop fetches messages 1, 2 and 3.
                mCurrentIndex++;
                // Exiting on asynchronous cancel.
                if (asyncOperation != null)
                {
                    if (asyncOperation.Cancelled)
                    {
                        // Cancellation leaves mCurrentIndex advanced past the message that was not
                        // read.
                        return null;
                    }
                    asyncOperation.PostProgressChanged(CreateProgressChangedEventArgs());
                }

                mCurrentMessage = mPOPClient.GetMessage(mCurrentIndex);

                if (mCurrentMessage != null)
                {
                    // Only the first acknowledgement attachment of a message is returned; any
                    // further ones in the same mail are skipped, because the next call moves on to
                    // the next message.
                    foreach (MessagePart attachment in mCurrentMessage.FindAllAttachments())
                    {
                        // Setting attachment original file name
                        StringBuilder attachmentOriginalName = new StringBuilder(attachment.FileName);
                        // Invalid file name characters become '_', e.g. "a:b.xml" becomes
                        // "a_b.xml", so the name can be used for the temporary file and its
                        // extension check.
                        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                        {
                            attachmentOriginalName.Replace(c, '_');
                        }
                        string attachmentOriginalFilename = attachmentOriginalName.ToString();

                        if (IsAcknowledgementAttachment(attachmentOriginalFilename))
                        {
                            log.DebugFormat("Attachment original filename: {0}", attachmentOriginalFilename);
                            FileInfo temporaryFile = new FileInfo(mTempFileManager.NewRandomFile(attachmentOriginalFilename, Path.GetExtension(attachmentOriginalFilename)));
                            log.DebugFormat("Saving attachment to temporary file: {0}", temporaryFile.FullName);
                            attachment.Save(temporaryFile);

                            mCurrent = mAcknowledgementParser.Parse(temporaryFile);
                            // Dictionary.Add throws if the same Acknowledgement instance is
                            // already a key; the stored index is the POP3 message number used
                            // later for deletion.
                            mIndexes.Add(mCurrent, mCurrentIndex);

                            return mCurrent;
                        }
                        else
                        {
                            log.DebugFormat("Attachment is not an ackonwledgement: {0}", attachmentOriginalFilename);
                        }
                    }
                }
            }

            log.Debug("End of e-mail collection.");
            return null;
        }

        /// <summary>
        ///   Mark an acknowledgement as processed. (On closing, the corresponding
        ///   e-mail will be deleted from the e-mail collection.)
        /// </summary>
        public override void SetProcessed(Acknowledgement acknowledgement)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException("AcknowledgementPathCollection");
            }

            if (mDeleteEmails)
            {
                // The subject logged is of the most recently fetched message, which need not be
                // the one belonging to the given acknowledgement.
                log.DebugFormat("Marking e-mail as deleted: {0}", mCurrentMessage.Headers.Subject);
                // Acknowledgements not returned by this enumerator are silently ignored; deletion
                // only marks the message, the server removes it on Disconnect.
                if (mIndexes.ContainsKey(acknowledgement))
                {
                    mPOPClient.DeleteMessage(mIndexes[acknowledgement]);
                }
            }
        }

        #endregion
    }
}
