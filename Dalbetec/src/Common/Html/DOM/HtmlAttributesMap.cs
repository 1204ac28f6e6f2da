/*
 * Looks up attributes by name, ignoring letter case; the dictionary is created only on the first
 * Add.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Html.DOM
{
    public class HtmlAttributesMap
    {
        private Dictionary<string, HtmlAttribute> mMap;

        internal HtmlAttributesMap()
        {
            mMap = null;
        }

        internal void Add(HtmlAttribute value)
        {
            if (mMap == null)
            {
                mMap = new Dictionary<string, HtmlAttribute>(StringComparer.OrdinalIgnoreCase);
            }

            // Dictionary.Add throws if the name is already present in any letter case.
            mMap.Add(value.Name, value);
        }

        public HtmlAttribute this[string name]
        {
            get
            {
                if (mMap == null)
                {
                    // With no attributes, any lookup throws IndexOutOfRangeException; once the map
                    // exists, a missing name throws KeyNotFoundException instead.
                    throw new IndexOutOfRangeException();
                }

                return mMap[name];
            }
        }

        public bool Contains(string name)
        {
            return mMap != null && mMap.ContainsKey(name);
        }

        public int Count
        {
            get { return mMap != null ? mMap.Count : 0; }
        }
    }
}
