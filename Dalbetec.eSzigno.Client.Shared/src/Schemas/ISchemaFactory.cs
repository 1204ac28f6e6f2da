using Dalbetec.XSign4Net;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
}
