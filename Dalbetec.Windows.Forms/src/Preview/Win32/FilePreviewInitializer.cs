/*
 * Initializes a preview handler from a file path: Initialize passes the file's full path and a
 * mode of 0 to the wrapped path-based handler.
 */
using System.IO;


namespace Dalbetec.Windows.Forms.Preview.Win32
{
    internal class FilePreviewInitializer : IPreviewInitializer
    {
        #region メンバ変数
        // 指定した情報のプレビューハンドラインスタンス
        private IInitializeWithFile mPreviewHandler;
        #endregion

        #region コンストラクタ

        // 内部コンストラクタ化でシールド
        internal FilePreviewInitializer(IInitializeWithFile previewHandler)
        {
            this.mPreviewHandler = previewHandler;
        }

        #endregion

        // プレビューハンドラに対してファイルの内容を初期化する
        #region 公開メソッド
        public void Initialize(FileInfo file)
        {
            this.mPreviewHandler.Initialize(file.FullName, 0);
        }
        #endregion
    }
}
