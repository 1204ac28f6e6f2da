/*
 * Callback shape for a finished copy, giving the copier and an exception object.
 */
using System;

namespace Dalbetec.IO
{
    public delegate void CopyFinishedEventHandler(FileCopier sender, Exception exception);
}
