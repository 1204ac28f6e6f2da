/*
 * Initializes a preview handler that takes a shell item instead of a path. Initialize asks shell32
 * to build a shell item for the file's full path and then passes it to the wrapped handler with a
 * mode of 0. Because of PreserveSig = false, a failing HRESULT from the shell is raised as an
 * exception, and the handler is then never initialized.
 */
using System;

using System.IO;

using System.Runtime.InteropServices;

namespace Dalbetec.Windows.Forms.Preview.Win32
{
    internal class ItemPreviewInitializer : IPreviewInitializer
    {
        #region メンバ変数
        // ShellItem.h を参照

        // shell32.dllのSHCreateItemFromParsingName関数のパラメータ
        // http://msdn.microsoft.com/en-us/library/bb762237(VS.85).aspx
        internal const String GUID_ISHELLITEM = "43826d1e-e718-42ee-bc55-a1e261c37bfe";

        //　shell32.dllのSHCreateItemFromParsingName関数のパラメータ
        // http://msdn.microsoft.com/en-us/library/bb762237(VS.85).aspx
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void SHCreateItemFromParsingName(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszPath,
            [In] IntPtr pbc,
            [In, MarshalAs(UnmanagedType.LPStruct)] System.Guid riid,
            [Out, MarshalAs(UnmanagedType.Interface, IidParameterIndex = 2)] out IShellItem ppv);

        // 指定した情報のプレビューハンドラインスタンス
        private IInitializeWithItem mPreviewHandler;
        #endregion

        #region コンストラクタ

        // 内部コンストラクタ化でシールド
        internal ItemPreviewInitializer(IInitializeWithItem previewHandler)
        {
            this.mPreviewHandler = previewHandler;
        }

        #endregion

        #region 公開メソッド

        // shell32.dllのSHCreateItemFromParsingName関数の呼び出し
        // http://msdn.microsoft.com/en-us/library/bb762237(VS.85).aspx
        public void Initialize(FileInfo file)
        {
            IShellItem shellItem;
            // No bind context is passed. The Guid is the interface id for the requested interface,
            // and IidParameterIndex = 2 tells the marshaller to return the out value as that
            // interface.
            SHCreateItemFromParsingName(file.FullName, IntPtr.Zero, new Guid(GUID_ISHELLITEM), out shellItem);
            mPreviewHandler.Initialize(shellItem, 0);
        }
        #endregion
    }
}
