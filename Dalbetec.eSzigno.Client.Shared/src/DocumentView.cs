using System;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.Preview;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Shows a document of a container: its details on one tab and a preview on the other. The
    /// preview shows the wrapper (an HTML rendering of a PDF or XML document) when there is one,
    /// else the document itself; it is loaded when its tab is first shown.
    /// </summary>
    public class DocumentView : UserControl
    {
        private readonly TabControl mTabs;
        private readonly TabPage mDetailsPage;
        private readonly TabPage mPreviewPage;
        private readonly PreviewHost mPreviewHost;
        private IDocumentStream mDocumentStream;
        private IDocumentStream mDocumentWrapperStream;
        private bool mPreviewLoaded;

        public DocumentView()
        {
            LocalizedString loc = LocalizedString.Instance;
            DetailsView = new DetailsView { Dock = DockStyle.Fill };
            mPreviewHost = new PreviewHost { Dock = DockStyle.Fill };
            mDetailsPage = new TabPage(loc.details);
            mDetailsPage.Controls.Add(DetailsView);
            mPreviewPage = new TabPage(loc.preview);
            mPreviewPage.Controls.Add(mPreviewHost);
            mTabs = new TabControl { Dock = DockStyle.Fill };
            mTabs.TabPages.Add(mDetailsPage);
            mTabs.TabPages.Add(mPreviewPage);
            mTabs.SelectedIndexChanged += (s, e) => LoadPreviewIfShown();
            Controls.Add(mTabs);
        }

        public DetailsView DetailsView { get; private set; }

        /// <summary>
        /// The document to preview; setting it drops the preview shown so far.
        /// </summary>
        public IDocumentStream DocumentStream
        {
            get { return mDocumentStream; }
            set { mDocumentStream = value; mPreviewLoaded = false; }
        }

        public IDocumentStream DocumentWrapperStream
        {
            get { return mDocumentWrapperStream; }
            set { mDocumentWrapperStream = value; mPreviewLoaded = false; }
        }

        /// <summary>
        /// Whether the preview disposes the previous preview control when it opens the next; off
        /// while an external editor holds the document.
        /// </summary>
        public bool NeedsDispose
        {
            get { return mPreviewHost.needsDispose; }
            set { mPreviewHost.needsDispose = value; }
        }

        /// <summary>
        /// Shows the preview when there is something to preview, else the details.
        /// </summary>
        public void InitDefaultTab()
        {
            mTabs.SelectedTab = (mDocumentStream != null || mDocumentWrapperStream != null) ? mPreviewPage : mDetailsPage;
            LoadPreviewIfShown();
        }

        private void LoadPreviewIfShown()
        {
            if (mTabs.SelectedTab != mPreviewPage || mPreviewLoaded)
            {
                return;
            }
            mPreviewLoaded = true;
            IDocumentStream shown = mDocumentWrapperStream ?? mDocumentStream;
            if (shown == null)
            {
                mPreviewHost.SetMessage(LocalizedString.Instance.no_preview);
                return;
            }
            string ext = (shown.Extension ?? "").ToLowerInvariant();
            try
            {
                RegisterPreview(ext);
                mPreviewHost.Open(shown.CreateStream(), ext);
            }
            catch (Exception ex)
            {
                mPreviewHost.SetMessage(LocalizedString.Instance.no_preview + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// The preview controls are made on first need: text, images and HTML.
        /// </summary>
        private void RegisterPreview(string ext)
        {
            if (mPreviewHost.PreViewMap.ContainsKey(ext))
            {
                return;
            }
            switch (ext)
            {
                case ".txt":
                case ".xml":
                case ".csv":
                case ".log":
                    mPreviewHost.PreViewMap[ext] = new TextPreview();
                    break;
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".gif":
                case ".bmp":
                case ".tif":
                case ".tiff":
                    mPreviewHost.PreViewMap[ext] = new ImagePreview();
                    break;
                case ".htm":
                case ".html":
                    mPreviewHost.PreViewMap[ext] = new HtmlPreview();
                    break;
            }
        }
    }
}
