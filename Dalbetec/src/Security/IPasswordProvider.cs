/*
 * Asks for a password as a SecureString; the ref flag lets the implementation signal cancellation.
 */
using System.Security;

namespace Dalbetec.Security
{
    public interface IPasswordProvider
    {
        SecureString EnterPassword(ref bool cancel);
    }
}
