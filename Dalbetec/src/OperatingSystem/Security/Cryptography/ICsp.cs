/*
 * Exposes key container information through one read-only property.
 */
using System;

namespace Dalbetec.OperatingSystem.Security.Cryptography
{
    public interface ICsp
    {
        KeyContainerInfo CspKeyContainerInfo { get; }
    }
}
