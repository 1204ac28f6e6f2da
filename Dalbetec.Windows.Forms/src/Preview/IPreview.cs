using System.IO;
using System.Windows.Forms;

namespace Dalbetec.Windows.Forms.Preview
{
    /// <summary>
    /// A control that shows the content of a stream, registered in PreviewHost per extension.
    /// </summary>
    public interface IPreview
    {
        Control ThisControl { get; }

        void Open(Stream stream);
    }
}
