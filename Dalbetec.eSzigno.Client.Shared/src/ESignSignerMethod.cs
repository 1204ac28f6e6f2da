using System;
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Returns the hash value to be signed as a base64 String
    /// </summary>
    public delegate List<String> ESignSignerMethod();
}
