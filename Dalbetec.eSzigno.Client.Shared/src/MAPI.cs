/*
 * Builds a Simple MAPI message with one attachment and an optional recipient, then hands it to
 * MAPISendMail on a background STA thread, so the caller returns at once while the mail program's
 * compose window stays open. SendMailAsync only starts the thread. SendMail copies the attachment
 * and recipient descriptors into unmanaged memory, points the message at them, makes the call and
 * frees both blocks in finally, whether the call succeeds, fails or throws. Any non-zero result
 * other than the user cancelling, and any exception, is logged and reported in a message box
 * raised from that worker thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Opens a new message of the user's mail program (Simple MAPI) with a file attached. The
    /// mail program's window is modal to the calling thread, so it runs on a thread of its own.
    /// </summary>
    public static class MAPI
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MAPI));

        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        /// <summary>
        /// This is a class, so the marshaller passes MAPISendMail a pointer to it; with sequential
        /// layout the field order must match the native message structure and must not be changed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        /// <summary>
        /// This struct is copied into unmanaged memory with StructureToPtr, so the message holds
        /// only its address; its string fields are marshalled as ANSI.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int Reserved;
            public int RecipClass;
            public string Name;
            public string Address;
            public int EIDSize;
            public IntPtr EntryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Starts the mail program with the file of mapi attached, addressed to its recipient and
        /// subject when given; returns at once. Failures are logged and shown.
        /// </summary>
        public static void SendMailAsync(MAPIStructure mapi)
        {
            var thread = new Thread(() => SendMail(mapi));
            // The apartment state must be set before Start, or SetApartmentState throws; the mail
            // UI opened by Simple MAPI runs on this thread.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive if the application exits
            // while the compose window is open.
            thread.IsBackground = true;
            thread.Start();
        }

        private static void SendMail(MAPIStructure mapi)
        {
            IntPtr files = IntPtr.Zero, recips = IntPtr.Zero;
            try
            {
                var message = new MapiMessage { Subject = mapi.mSubject, NoteText = "" };
                // A Position of -1 tells Simple MAPI not to place the attachment at a character
                // position in the body text.
                var file = new MapiFileDesc { Position = -1, PathName = mapi.mFile.FullName, FileName = mapi.mFile.Name };
                files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                Marshal.StructureToPtr(file, files, false);
                message.FileCount = 1;
                message.Files = files;
                if (!String.IsNullOrEmpty(mapi.mMailTo))
                {
                    // The SMTP: prefix gives the mail program the raw address to use, while Name
                    // holds the same text for display.
                    var recip = new MapiRecipDesc { RecipClass = MAPI_TO, Name = mapi.mMailTo, Address = "SMTP:" + mapi.mMailTo };
                    recips = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                    Marshal.StructureToPtr(recip, recips, false);
                    message.RecipCount = 1;
                    message.Recips = recips;
                }

                // With no session handle, MAPI_LOGON_UI lets Simple MAPI log on by itself and
                // prompt if needed; MAPI_DIALOG makes the call show the compose window and block
                // until the user sends or closes it.
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
                // MAPI_USER_ABORT is returned when the user closes the compose window without
                // sending, so it is not reported as an error.
                if (result != SUCCESS_SUCCESS && result != MAPI_USER_ABORT)
                {
                    log.Error("MAPISendMail failed with " + result);
                    MessageBox.Show(LocalizedString.Instance.mail_client_error, LocalizedString.Instance.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                log.Error("Sending mail failed", ex);
                MessageBox.Show(LocalizedString.Instance.mail_client_error + Environment.NewLine + ex.Message, LocalizedString.Instance.send, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The blocks are released only here, after MAPISendMail has returned, because the
                // native side reads them for the whole life of the dialog.
                if (files != IntPtr.Zero) Marshal.FreeHGlobal(files);
                if (recips != IntPtr.Zero) Marshal.FreeHGlobal(recips);
            }
        }
    }
}
