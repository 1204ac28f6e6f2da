/*
 * A validity flag plus a key/value error list; a default instance has Valid false and a null list.
 */
using System.Collections.Generic;

namespace Dalbetec.eSzigno.Client.Shared
{
    public struct SchemaErrors
    {
        public bool Valid;
        public List<KeyValuePair<string, string>> listOfErrors;
    }

}
