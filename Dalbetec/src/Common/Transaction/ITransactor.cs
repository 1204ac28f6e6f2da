/*
 * Runs work in a transaction, with or without returning the work's result.
 */
using System;

namespace Dalbetec.Common.Transaction
{
    public interface ITransactor
    {
        void InTransaction(Action pieceOfWork);
        TResult InTransaction<TResult>(PieceOfWorkHandler<TResult> pieceOfWork);
    }
}
