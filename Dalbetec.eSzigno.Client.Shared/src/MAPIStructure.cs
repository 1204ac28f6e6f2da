/*
 * Holds the file, recipient and subject for one outgoing mail; the path is wrapped in a FileInfo,
 * and recipient and subject default to empty strings.
 */
using System.Runtime.CompilerServices;
using System.IO;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class MAPIStructure
    {
        public FileInfo mFile;
        public string mMailTo;
        public string mSubject;

        public MAPIStructure(string pFilePath, string pMailTo = "", string pSubject = "")
        {
            mFile = new FileInfo(pFilePath);
            mMailTo = pMailTo;
            mSubject = pSubject;
        }
    }
}
