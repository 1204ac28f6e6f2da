/*
 * Pairs a list of archive error elements with the TreeView that displays the archive.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    public struct ViewOfValidated
    {
        // archive errors
        public List<ArchiveErrorElement> mValidationResult;
        
        // visualiser
        public TreeView mViewOfArchive;
    }
}
