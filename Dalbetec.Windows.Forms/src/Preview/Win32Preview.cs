using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Dalbetec.Windows.Forms.Preview.Win32;

namespace Dalbetec.Windows.Forms.Preview
{
    /// <summary>
    /// Shows a file through the shell preview handler registered for its extension
    /// (HKCR\.ext\shellex\{8895b1c6-...}). The stream is written to a temporary file with that
    /// extension, which the handler reads. Without a registered handler it shows a message.
    /// </summary>
    public class Win32Preview : UserControl, IPreview
    {
        private const string PREVIEW_HANDLER_KEY = @"shellex\{8895b1c6-b41f-4c1c-a562-0d564250836f}";

        private readonly string mExtension;
        private Label mMessageLabel;
        private HandlerWrapper mHandler;
        private FileInfo mTempFile;

        /// <summary>
        /// Set by PreviewHost before disposeControl: true releases the preview handler and the
        /// temporary file; false leaves them to the one who disposes this control.
        /// </summary>
        public bool needsDispose = false;

        /// <param name="extension">The extension this preview is registered for, with the dot.</param>
        public Win32Preview(string extension)
        {
            mExtension = extension;
            mMessageLabel = new Label();
            mMessageLabel.AutoSize = false;
            mMessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            mMessageLabel.Dock = DockStyle.Fill;
        }

        public Control ThisControl
        {
            get { return this; }
        }

        public void Open(Stream stream)
        {
            ReleaseHandler();

            object handler = CreateHandler(mExtension);
            if (handler == null)
            {
                mMessageLabel.Text = "No preview available.";
                Controls.Add(mMessageLabel);
                return;
            }
            Controls.Remove(mMessageLabel);

            mTempFile = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + mExtension));
            using (FileStream fs = mTempFile.Create())
            {
                stream.CopyTo(fs);
            }

            IPreviewInitializer initializer;
            if (handler is IInitializeWithFile)
                initializer = new FilePreviewInitializer((IInitializeWithFile)handler);
            else
                initializer = new ItemPreviewInitializer((IInitializeWithItem)handler);
            initializer.Initialize(mTempFile);

            mHandler = new HandlerWrapper((IPreviewHandler)handler);
            mHandler.BindAndDoPreview(Handle, ClientRectangle);
        }

        /// <summary>
        /// Releases the preview handler and deletes the temporary file when needsDispose is set.
        /// </summary>
        public void disposeControl()
        {
            if (needsDispose)
            {
                ReleaseHandler();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (mHandler != null)
            {
                mHandler.Resize(Handle, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseHandler();
            }
            base.Dispose(disposing);
        }

        private void ReleaseHandler()
        {
            if (mHandler != null)
            {
                mHandler.Dispose();
                mHandler = null;
            }
            if (mTempFile != null)
            {
                mTempFile.Refresh();
                if (mTempFile.Exists)
                    mTempFile.Delete();
                mTempFile = null;
            }
        }

        /// <summary>
        /// Creates the COM preview handler registered for the extension, directly or through its
        /// file type, or returns null when there is none.
        /// </summary>
        private static object CreateHandler(string extension)
        {
            string clsid = ReadHandlerClsid(extension);
            if (clsid == null)
            {
                using (RegistryKey extKey = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    string progId = extKey == null ? null : extKey.GetValue(null) as string;
                    if (!string.IsNullOrEmpty(progId))
                        clsid = ReadHandlerClsid(progId);
                }
            }
            if (clsid == null)
                return null;

            Type type = Type.GetTypeFromCLSID(new Guid(clsid));
            return type == null ? null : Activator.CreateInstance(type);
        }

        private static string ReadHandlerClsid(string keyName)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(keyName + "\\" + PREVIEW_HANDLER_KEY))
            {
                string clsid = key == null ? null : key.GetValue(null) as string;
                return string.IsNullOrEmpty(clsid) ? null : clsid;
            }
        }

        private sealed class HandlerWrapper : PreviewHandlerWrapper
        {
            internal HandlerWrapper(IPreviewHandler previewHandler)
                : base(previewHandler)
            {
            }
        }
    }
}
