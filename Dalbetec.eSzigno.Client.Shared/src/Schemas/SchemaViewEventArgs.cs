using System;
using Dalbetec.XSign4Net.ES3;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
    /// <summary>
    /// Whether the document of a view has unsaved changes, and its path (null before the first
    /// save).
    /// </summary>
    public class FileChangeEventArgs : EventArgs
    {
        public bool HasChange { get; set; }
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Path of an acknowledgement a view created, so the container can open it.
    /// </summary>
    public class AcknowledgementCreateEventArgs : EventArgs
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// Hands the dossier to the company-procedure schema so it can edit the company metadata.
    /// </summary>
    public class CegeljarasEventArgs : EventArgs
    {
        public CegeljarasEventArgs(ES3Dossier dossier)
        {
            ES3Dossier = dossier;
        }

        public ES3Dossier ES3Dossier { get; private set; }
    }
}
