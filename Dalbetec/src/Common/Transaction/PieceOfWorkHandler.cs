/*
 * Parameterless work delegate returning TResult, taken by ITransactor's generic InTransaction.
 */
namespace Dalbetec.Common.Transaction
{
    public delegate TResult PieceOfWorkHandler<TResult>();
}
