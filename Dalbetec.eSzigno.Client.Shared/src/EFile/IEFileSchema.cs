/*
 * Extends ISchema with a factory method that builds a view of one ES3 dossier within an XSign
 * session, given two icon caches.
 */
using Dalbetec.eSzigno.Client.Shared.Schemas;
using Dalbetec.XSign4Net.ES3;
using Dalbetec.Windows.Forms.Icons;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.EFile
{
    public interface IEFileSchema : ISchema
    {
        ISchemaView CreateView(XSignSession session, ES3Dossier dossier, Dalbetec.Windows.Forms.Icons.FileIconCache fileIconCache16x16, Dalbetec.Windows.Forms.Icons.FileIconCache fileIconCache32x32);
    }
}
