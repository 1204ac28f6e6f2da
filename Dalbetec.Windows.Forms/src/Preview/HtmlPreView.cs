/*
 * Shows HTML read from a stream in a WebBrowser that is rebuilt on every Open, with navigation,
 * drag-and-drop, the browser context menu and browser shortcuts turned off. Open gives the stream
 * to the browser as DocumentStream and keeps it in mStream. When the browser raises
 * DocumentCompleted, or when the control is disposed, whichever comes first closes the stream.
 * This control therefore takes ownership of the caller's stream. The disposed flag keeps a second
 * Dispose call from repeating the cleanup.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

namespace Dalbetec.Windows.Forms.Preview
{
    public class HtmlPreview : UserControl, IPreview
    {
        #region メンバ変数

        /// <summary>
        /// Stream being loaded into the browser; CloseStream sets it back to null once the load
        /// completes or the control is disposed.
        /// </summary>
        private Stream mStream;

        // 複数回Disposeされないための対策用。
        private bool disposed = false;

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser1;

        #endregion

        #region コンストラクタ&デストラクタ

        public HtmlPreview()
        {
            InitializeComponent();
        }

        #endregion

        #region プロパティ

        public Control ThisControl
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region 公開メソッド

        public void Open(Stream stream)
        {
            // A new browser is built and the old one disposed on each call, so the handler
            // attached next is on a fresh instance and handlers never pile up on one browser.
            this.InitWebBrowser();
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            // Stored before DocumentStream is assigned so that the DocumentCompleted handler can
            // find and close it.
            mStream = stream;
            this.webBrowser1.DocumentStream = mStream;
        }

        /// <summary>リソースの解放処理</summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Disposeメソッドで呼ばれた時だけManagedオブジェクトを開放
                if (disposing)
                {
                    this.CloseStream();
                    if (components != null)
                    {

                        components.Dispose();
                    }
                }

                // Base cleanup sits inside the guard, so it runs only on the first Dispose.
                base.Dispose(disposing);
            }
            // Disposeされたことを記憶しておく
            this.disposed = true;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>ディスクファイルストリームを閉じます</summary>
        private void CloseStream()
        {
            // The null check makes this safe to call twice: DocumentCompleted followed by Dispose
            // closes the stream only once.
            if (mStream != null)
            {
                try
                {
                    mStream.Close();
                }
                finally
                {
                    // Runs in finally so the stream is disposed and the field cleared even if
                    // Close throws.
                    mStream.Dispose();
                    mStream = null;
                }
            }
        }

        #endregion

        #region イベント処理

        /// <summary>DocumentStreamからのプレビュー完了時</summary>
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.CloseStream();
        }

        #endregion

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HtmlPreView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HtmlPreView";
            this.Size = new System.Drawing.Size(396, 231);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// WebBrowserインスタンスを初期化します。
        /// </summary>
        private void InitWebBrowser()
        {
            if (webBrowser1 != null)
            {
                // The old browser is detached before being disposed, then Controls.Clear removes
                // anything else so the new browser is the only child.
                this.Controls.Remove(this.webBrowser1);
                webBrowser1.Dispose();
                webBrowser1 = null;
                this.Controls.Clear();
            }

            // WebBrowserのインスタンスを生成します。
            this.webBrowser1 = new WebBrowser();

            // このままでは使用できないので、いくつか値の設定変更

            // ページ遷移を禁止にすることで、別ページへのジャンプ防止
            this.webBrowser1.AllowNavigation = false;

            // 指定されたドキュメントのあるファイルがDropされた場合に、そのただのEditorを開かないようにする
            this.webBrowser1.AllowWebBrowserDrop = false;

            // 右クリック時、普通のWebブラウザのメニューを出さない
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;

            // cntlの大きさを親コントロールに合わせてリサイズ
            this.webBrowser1.Dock = DockStyle.Fill;

            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            // Matches the control's designer size; Dock = Fill resizes it to the parent once
            // layout runs.
            this.webBrowser1.Size = new System.Drawing.Size(396, 231);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.Controls.Add(this.webBrowser1);
        }

        #endregion
    }
}
