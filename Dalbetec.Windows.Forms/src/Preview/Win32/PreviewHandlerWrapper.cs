/*
 * Owns a COM preview handler and drives it. BindAndDoPreview gives the handler its host window and
 * area, then starts the preview; Resize updates only the area. Dispose, whether explicit or from
 * the finalizer, unloads the handler and releases the COM object. After that the field is null and
 * every call does nothing.
 */
using System;


namespace Dalbetec.Windows.Forms.Preview.Win32
{
    internal abstract class PreviewHandlerWrapper : IDisposable
    {
        #region メンバ変数

        private IPreviewHandler mPreviewHandler;

        #endregion
        #region コンストラクタ/デストラクタ

        // 内部コンストラクタ化してシールド
        internal PreviewHandlerWrapper(IPreviewHandler previewHandler)
        {
            // Null is rejected so that a null field can only mean the handler has been released.
            if (previewHandler == null)
                throw new ArgumentNullException("previewHandler");

            this.mPreviewHandler = previewHandler;
        }

        ~PreviewHandlerWrapper()
        {
            this.Dispose(false);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (this.mPreviewHandler != null)
            {
                try
                {
                    // Unload runs before the COM release. Any error is swallowed so Dispose and
                    // the finalizer never throw. If Unload throws, the field stays set and a later
                    // Dispose tries again.
                    this.mPreviewHandler.Unload();
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.mPreviewHandler);
                    mPreviewHandler = null;
                }
                catch
                {
                }
            }
        }

        #endregion
        #region 公開メソッド

        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is skipped because the handler has already been released.
            GC.SuppressFinalize(this);
        }

        #endregion
        #region 内部メソッド

        internal void BindAndDoPreview(IntPtr windowHandle, System.Drawing.Rectangle clientRectangle)
        {
            if (this.mPreviewHandler != null)
            {
                System.Drawing.Rectangle r = clientRectangle;
                // SetWindow takes the rectangle by ref, so a local copy is passed rather than the
                // argument.
                mPreviewHandler.SetWindow(windowHandle, ref r);
                mPreviewHandler.DoPreview();
            }
        }

        internal void Resize(IntPtr windowHandle, System.Drawing.Rectangle clientRectangle)
        {
            if (this.mPreviewHandler != null)
            {
                System.Drawing.Rectangle r = clientRectangle;
                mPreviewHandler.SetRect(ref r);
            }
        }
        #endregion
    }
}
