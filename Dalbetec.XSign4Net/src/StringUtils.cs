/*
 * String helpers for distinguished names and dossier URIs. TokenizeDN and MakeDN convert between a
 * DN string and a key-to-value dictionary, unescaping and escaping the characters in reservedDN.
 * The URI helpers derive a base directory URI or a scheme prefix from an absolute URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Dalbetec.XSign4Net
{
    public class StringUtils
    {
        static readonly char[] reservedDN = new[] { ',', '+', '"', '\\', '<', '>', ';', '\n', '\r', '=', '#' };

        public static Dictionary<string, string> TokenizeDN(string s)
        {
            // Splits on every = or , that is not preceded by a backslash, then takes the pieces in
            // pairs. For example, "CN=A\, B,O=X" gives CN with "A, B" and O with "X". An unpaired
            // last piece is dropped, keys keep any surrounding spaces, and a repeated key throws
            // in dict.Add.
            string[] splitted = Regex.Split(s, @"(?<!\\)=|(?<!\\),");
            Dictionary<string, string> dict = new Dictionary<string, string>(splitted.Length / 2);
            for (int i = 0; i + 1 < splitted.Length; i += 2)
            {
                string titleKey = splitted[i];
                string titleValue = splitted[i + 1];

                for (int j = 0; j < titleValue.Length; j++)
                {
                    if (titleValue[j] == '\\' && reservedDN.Contains(titleValue[j + 1]))
                        titleValue = titleValue.Remove(j, 1);
                }

                dict.Add(titleKey, titleValue);
            }

            return dict;
        }

        public static string MakeDN(Dictionary<string, string> dictDN)
        {
            StringBuilder DN = new StringBuilder(100);

            foreach (var pair in dictDN)
            {
                string key = pair.Key;
                string value = pair.Value;

                for (int i = 0; i < value.Length; i++)
                {
                    if (reservedDN.Contains(value[i]))
                    {
                        // The backslash goes before the reserved character and i skips past it, so
                        // "a,b" becomes "a\,b". Keys are written unescaped.
                        value = value.Insert(i, @"\");
                        i++;
                    }
                }
               
                DN.AppendFormat("{0:s}={1:s},", key, value);
            }

            if (DN.Length > 0)
                DN = DN.Remove(DN.Length - 1, 1);

            return DN.ToString();
        }

        public static string getBaseURIFromPath(String dossierPath)
        {
            if (dossierPath != "")
            {
                Uri uri = new Uri(dossierPath);
                String x = uri.AbsoluteUri;

                if (x.LastIndexOf('/') < x.Length - 1)
                {
                    x = x.Substring(0, x.LastIndexOf('/') + 1);
                }
                return x;
            }
            return "";

        }

        public static string getScheme(String uri)
        {
            Uri u = new Uri(uri);
            return u.Scheme + "://";
        }
    }
}
