/*
 * Gets an image for a file name, small when smallIcon is true.
 */
using System;
using System.Drawing;

namespace Dalbetec.OperatingSystem
{
    public interface IFileIconProvider
    {
        Image GetIcon(string fileName, bool smallIcon);
    }
}
