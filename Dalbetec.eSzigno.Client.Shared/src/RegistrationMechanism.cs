/*
 * A contract that takes a registration string together with the URI to register at.
 */
using System;

namespace Dalbetec.eSzigno.Client.Shared
{
    public interface RegistrationMechanism
    {
        void Register(string regString, Uri regUri);
    }
}
