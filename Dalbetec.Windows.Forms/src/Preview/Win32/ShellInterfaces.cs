using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dalbetec.Windows.Forms.Preview.Win32
{
    /// <summary>
    /// Gives a preview handler the file it shows.
    /// </summary>
    internal interface IPreviewInitializer
    {
        void Initialize(FileInfo file);
    }

    // The shell interfaces below are declared in ShObjIdl.h; only the leading methods the
    // wrappers call are declared, in vtable order.

    [ComImport, Guid("8895b1c6-b41f-4c1c-a562-0d564250836f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPreviewHandler
    {
        // The rectangles passed are client rectangles at (0, 0), so width and height marshal as
        // right and bottom of the RECT.
        void SetWindow(IntPtr hwnd, ref System.Drawing.Rectangle rect);
        void SetRect(ref System.Drawing.Rectangle rect);
        void DoPreview();
        void Unload();
    }

    [ComImport, Guid("b7d14566-0509-4cce-a71f-0a554233bd9b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInitializeWithFile
    {
        void Initialize([MarshalAs(UnmanagedType.LPWStr)] string pszFilePath, uint grfMode);
    }

    [ComImport, Guid("7f73be3f-fb79-493c-a6c7-7ee14e245841"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInitializeWithItem
    {
        void Initialize(IShellItem psi, uint grfMode);
    }

    [ComImport, Guid(ItemPreviewInitializer.GUID_ISHELLITEM), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IShellItem
    {
    }
}
