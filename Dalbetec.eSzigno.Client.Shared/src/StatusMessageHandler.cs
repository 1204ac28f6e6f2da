/*
 * The callback signature for passing one status message text to whatever displays it.
 */
using System;

namespace Dalbetec.eSzigno.Client.Shared
{
    public delegate void StatusMessageHandler(String message);
}
