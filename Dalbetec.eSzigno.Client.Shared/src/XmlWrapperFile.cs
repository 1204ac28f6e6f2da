/*
 * Holds a pair of randomly named preview .xml and .html temporary files in the application's temp
 * directory and exposes their paths. Dispose disposes both TempFile objects, ignores any exception
 * and sets each to null, so repeated calls do nothing. The finalizer runs the same cleanup when
 * Dispose was never called.
 */
using Dalbetec.IO;
using System;
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class XmlWrapperFile
    {
        private TempFile mXmlTempFile;
        private TempFile mHtmlTempFile;

        public XmlWrapperFile()
        {
            // Both names come from one TempFileManager over the application temp directory, with
            // the same preview- prefix and different extensions.
            TempFileManager tempMgr = new TempFileManager(Folders.TempDirectory.FullName);
            string xmlName = tempMgr.NewRandomFile("preview-", ".xml");
            string htmlName = tempMgr.NewRandomFile("preview-", ".html");

            mXmlTempFile = new TempFile(xmlName);
            mHtmlTempFile = new TempFile(htmlName);
        }

        #region Properties
        public string HtmlPath
        {
            get { return mHtmlTempFile.Path; }
        }

        /// <summary>
        /// XML file path.
        /// </summary>
        public string XmlPath
        {
            get { return mXmlTempFile.Path; }
        }
        #endregion Properties

        #region Disposal
        /// <summary>
        /// Called when the object is being destroyed.
        /// </summary>
        ~XmlWrapperFile()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose implementation.
        /// </summary>
        /// <param name="disposing">If the object is explicitely disposed.</param>
        private void Dispose(bool disposing)
        {
            // Finalization is suppressed only on an explicit Dispose, so the finalizer does not
            // repeat the cleanup.
            if (disposing)
                GC.SuppressFinalize(this);

            if (mHtmlTempFile != null)
            {
                try
                {
                    mHtmlTempFile.Dispose();
                }
                catch
                {
                }
                mHtmlTempFile = null;
            }
            if (mXmlTempFile != null)
            {
                try
                {
                    mXmlTempFile.Dispose();
                }
                catch
                {
                }
                mXmlTempFile = null;
            }
        }
        #endregion
    }
}
