/*
 * Disposable certificate store that lists all certificates, finds one by issuer and serial bytes
 * or many by predicate, and adds or removes them.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.OperatingSystem.Security.Cryptography.X509
{
    public interface IX509Store : IDisposable
    {
        X509Certificate2Collection Certificates { get; }
        X509Certificate2 Find(byte[] issuer, byte[] serial);
        X509Certificate2Collection FindAll(Predicate<X509Certificate2> predicate);
        void Add(X509Certificate2 certificate);
        void Remove(X509Certificate2 certificate);
    }
}
