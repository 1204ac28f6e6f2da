/*
 * Gets a file's shell type name, display name and preview handler as strings.
 */
using System;

namespace Dalbetec.OperatingSystem
{
    interface IShell
    {
        string GetShellTypeName(string fileName);
        string GetShellDisplayName(string fileName);
        string GetPreviewHandler(string fileName);
    }
}
