/*
 * Exposes SchemaInfo and creates documents under an owner window from metadata event arguments.
 */
using System.Windows.Forms;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
	public interface ISchema
	{
		SchemaInfo SchemaInfo
		{
            get;
		}

        void CreateDocument(IWin32Window owner, MetaDataEventArgs eventArgs);
    }
}
