using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Security.Cryptography;

namespace Dalbetec.Sdk.Commons
{
    public class StringUtils
    {
        /// <summary>
        /// These characters are escaped with a backslash by MakeDN, and the backslash is removed
        /// again by TokenizeDN.
        /// </summary>
        static readonly char[] reservedDN = { ',', '+', '"', '\\', '<', '>', ';', '\n', '\r', '=', '#' };

        #region DN
        public static Dictionary<string, string> TokenizeDN(string s)
        {
            // Splits on every '=' or ',' not preceded by a backslash, so tokens alternate key,
            // value: "CN=Doe\, J,O=Org" gives "CN", "Doe\, J", "O", "Org". Spaces after commas
            // stay in the keys, and a repeated key makes Add throw.
            string[] split = Regex.Split(s, "(?<!\\\\)=|(?<!\\\\),");
            Dictionary<string, string> dictDN = new Dictionary<string, string>(split.Length / 2);
            for (int i = 0; i + 1 < split.Length; i += 2)
            {
                string key = split[i];
                string val = split[i + 1];
                for (int j = 0; j < val.Length; j++)
                {
                    // After removing the backslash, the escaped character moves to index j and the
                    // loop steps past it, so "\\" leaves a single backslash.
                    if (val[j] == '\\' && reservedDN.Contains(val[j + 1])) val = val.Remove(j, 1);
                }
                dictDN.Add(key, val);
            }
            return dictDN;
        }
        /// <summary>
        /// Pairs come out in dictionary enumeration order. Only values are escaped, not keys, and
        /// an empty dictionary gives "".
        /// </summary>
        public static string MakeDN(Dictionary<string, string> dictDN)
        {
            StringBuilder sbDN = new StringBuilder(100);
            foreach (KeyValuePair<string, string> pair in dictDN)
            {
                string key = pair.Key;
                string val = pair.Value;
                for (int i = 0; i < val.Length; i++)
                {
                    if (reservedDN.Contains(val[i]))
                    {
                        val = val.Insert(i, "\\");
                        // Skips the inserted backslash so the character just escaped is not
                        // examined again.
                        i++;
                    }
                }
                sbDN.AppendFormat("{0:s}={1:s},", key, val);
            }
            if (sbDN.Length > 0)
            {
                sbDN = sbDN.Remove(sbDN.Length - 1, 1); //remove last comma
            }
            return sbDN.ToString();
        }
    
        #endregion


        public static string GetBaseURIFromPath(string dossierPath)
        {
            if (dossierPath !="")
            {
                Uri uri = new Uri(dossierPath);
                string pathWithSep = uri.AbsoluteUri;

                if (pathWithSep.LastIndexOf('/') < pathWithSep.Length - 1)
                {
                    pathWithSep = pathWithSep.Substring(0, pathWithSep.LastIndexOf('/') + 1);
                }
                return pathWithSep;
            }
            else
            {
                return "";
            }
        }

        public static string GetScheme(string uri)
        {
            Uri uriObj = new Uri(uri);
            return uriObj.Scheme + Uri.SchemeDelimiter;
        }
    }
}
