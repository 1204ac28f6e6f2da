/*
 * The two kinds of mass signing, PDF and FMH.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    public enum MassSignType
    {
        PDF, FMH
    }
}
