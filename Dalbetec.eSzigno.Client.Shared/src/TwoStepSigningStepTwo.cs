/*
 * The callback for the second signing step; it takes a string list such as the one
 * TwoStepSigningStepOne returns.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared
{
    public delegate void TwoStepSigningStepTwo(List<String> hashList);
}
