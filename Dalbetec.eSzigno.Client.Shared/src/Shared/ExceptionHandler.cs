using System;
using System.Reflection;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using Dalbetec.XSign4Net;
using log4net;
using LocalizedString = Dalbetec.eSzigno.Client.Shared.LocalizedString;

namespace Dalbetec.Shared
{
    /// <summary>
    /// Shows an error of the client in the common exception dialog and logs it. The title names the
    /// operation that failed, unless the caller passes its own.
    /// </summary>
    public static class ExceptionHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The operation during which the error happened; it selects the dialog title.
        /// </summary>
        public enum OperationType
        {
            None,
            Initialization,
            Open,
            Insert,
            Signature,
            SignatureValidating,
            AcknowledgementCreating,
            AcknowledgementVerification,
            Send,
            Other
        }

        /// <summary>
        /// Shows the exception. file names the document concerned (it heads the message), title
        /// replaces the operation's title and message replaces the exception's own text.
        /// A cancellation by the user is not an error and shows nothing.
        /// </summary>
        public static void HandleException(IWin32Window owner = null, OperationType operationType = OperationType.Other,
            Exception exception = null, string file = "", string title = "", string message = "")
        {
            if (exception is ActionCancelledException || exception is XsignActionCancelledException)
            {
                log.Info("Operation cancelled by the user", exception);
                return;
            }

            string caption = String.IsNullOrEmpty(title) ? GetTitleFromLocalizedString(operationType) : title;
            string text = String.IsNullOrEmpty(message) ? (exception != null ? exception.Message : String.Empty) : message;
            if (!String.IsNullOrEmpty(file))
            {
                text = String.IsNullOrEmpty(text) ? file : file + Environment.NewLine + text;
            }

            log.Error(caption + ": " + text, exception);
            ExceptionDialog.ShowExceptionDialog(owner, caption, text, exception);
        }

        /// <summary>
        /// The localized title of the error dialog of an operation.
        /// </summary>
        public static string GetTitleFromLocalizedString(OperationType operationType)
        {
            LocalizedString loc = LocalizedString.Instance;
            switch (operationType)
            {
                case OperationType.Initialization:
                    return loc.error_initialization;
                case OperationType.Open:
                    return loc.error_open;
                case OperationType.Insert:
                    return loc.error_insert;
                case OperationType.Signature:
                    return loc.error_signature;
                case OperationType.SignatureValidating:
                    return loc.error_validation;
                case OperationType.AcknowledgementCreating:
                    return loc.error_ack_create;
                case OperationType.AcknowledgementVerification:
                    return loc.error_ack_check;
                case OperationType.Send:
                    return loc.error_send;
                default:
                    return loc.error_other;
            }
        }
    }
}
