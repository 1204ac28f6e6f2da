using System;
using System.IO;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared;

namespace Dalbetec.eSzigno.Client
{
    /// <summary>
    /// What the container knows of a view: its document type, file, title, icon, menus and its
    /// unsaved-change flags.
    /// </summary>
    public class ViewInfo
    {
        /// <param name="fileType">The kind of document; its document type is the view's type (e-dossier when it has none).</param>
        /// <param name="file">The file shown, or null for a new document.</param>
        /// <param name="title">The tab title; empty takes the file name, or the type's default file name.</param>
        /// <param name="iconKey">The tab icon key; null takes the type's default icon.</param>
        public ViewInfo(FileTypes fileType, FileInfo file, string title, string iconKey, MenuStrip menuStrip, ToolStrip toolStrip, IView view)
        {
            // A foreign dossier has no type of its own; it is saved as an e-dossier is.
            DocumentType documentType;
            DocumentType = DocumentType.DocumentTypes.TryGetValue(fileType, out documentType) ? documentType : DocumentType.EFILE;
            File = file;
            if (!string.IsNullOrEmpty(title))
            {
                Title = title;
            }
            else if (file != null)
            {
                Title = file.Name;
            }
            else
            {
                Title = DocumentType.DefaultFileName;
            }
            IconKey = iconKey ?? DocumentType.DefaultIconKey;
            MenuStrip = menuStrip;
            ToolStrip = toolStrip;
            View = view;

            // The autosave copy keeps the document's extension, so it opens as the same type.
            string extension = file != null ? file.Extension : DocumentType.DefaultIconKey;
            BackupFileName = Guid.NewGuid().ToString("N") + extension;
        }

        public DocumentType DocumentType { get; private set; }

        public FileInfo File { get; set; }

        public string Title { get; set; }

        public string IconKey { get; private set; }

        public MenuStrip MenuStrip { get; private set; }

        public ToolStrip ToolStrip { get; private set; }

        public IView View { get; private set; }

        /// <summary>
        /// Changes not yet saved to the file.
        /// </summary>
        public bool HasChanges { get; set; }

        /// <summary>
        /// Changes not yet written to the autosave copy.
        /// </summary>
        public bool HasBackupChanges { get; set; }

        /// <summary>
        /// The name of the view's autosave copy in the backup folder.
        /// </summary>
        public string BackupFileName { get; private set; }
    }
}
