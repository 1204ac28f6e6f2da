/*
 * Stand-in services: the remote (mobile) signing service, as the engine stand-in's esign.c and
 * 010 ESignProtocol speak to it (POST, JSON bodies, under <base>/esign/):
 *   newSigningSession  {"documents":[...],...} -> the session JSON: "sessionID" (on a line of its
 *                      own, as ESignProtocol.HasMobilSigningBegun cuts it out), "sessionId", "uri"
 *                      (the page the phone opens, shown as QR code) and "cancelUrl"
 *   checkConfigGot     {"sessionId":...} -> "true" once the phone opened the session, else "false"
 *   getCertificate     session JSON -> Base64 DER certificate of the mobile user; 202 until the
 *                      phone approved
 *   setUnsignedHashes  {"sessionId","pkcs7","hashes":["b64",...]} -> 200
 *   getSignedHashes    session JSON -> one Base64 RSA-SHA256 (PKCS#1 v1.5) signature of each hash
 *                      per line; 202 until the phone approved and the hashes came
 *   cancelSession      session JSON -> 200; the session then answers 410
 * The phone is whoever opens the session's uri (GET /esign/session/<id>): that approves the
 * session for the mobile user, whose key the service keeps (Keys.MOBILE).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Services
{
    public class MobileSigning
    {
        private class Session
        {
            public string Id;
            public List<string> Documents = new List<string>();
            public bool Approved, Cancelled;
            public List<byte[]> Hashes;
        }

        private readonly string mBase;
        private readonly Keys mKeys;
        private readonly Dictionary<string, Session> mSessions = new Dictionary<string, Session>();

        public MobileSigning(string baseUrl, Keys keys)
        {
            mBase = baseUrl;
            mKeys = keys;
        }

        public KeyValuePair<int, string> Post(string function, string body)
        {
            lock (mSessions)
            {
                if (function == "newSigningSession")
                {
                    Session created = new Session { Id = Guid.NewGuid().ToString("N") };
                    foreach (string name in Strings(body, "documents"))
                    {
                        created.Documents.Add(name);
                    }
                    mSessions[created.Id] = created;
                    return Ok("{\n\"sessionID\":\"" + created.Id + "\",\n\"sessionId\":\"" + created.Id + "\",\n\"uri\":\"" + mBase + "session/" + created.Id
                        + "\",\n\"cancelUrl\":\"" + mBase + "cancelSession\"\n}");
                }
                Match id = Regex.Match(body, "\"sessionId\"\\s*:\\s*\"([^\"]*)\"");
                Session s;
                if (!id.Success || !mSessions.TryGetValue(id.Groups[1].Value, out s))
                {
                    return new KeyValuePair<int, string>(404, "Nincs ilyen munkamenet.");
                }
                if (function == "cancelSession")
                {
                    s.Cancelled = true;
                    return Ok("OK");
                }
                if (s.Cancelled)
                {
                    return new KeyValuePair<int, string>(410, "A munkamenet megszakadt.");
                }
                switch (function)
                {
                    case "checkConfigGot":
                        return Ok(s.Approved ? "true" : "false");
                    case "getCertificate":
                        return s.Approved ? Ok(Convert.ToBase64String(mKeys.MobileCertificate.RawData)) : Waiting();
                    case "setUnsignedHashes":
                        s.Hashes = Strings(body, "hashes").Select(Convert.FromBase64String).ToList();
                        return Ok("OK");
                    case "getSignedHashes":
                        if (!s.Approved || s.Hashes == null)
                        {
                            return Waiting();
                        }
                        return Ok(string.Join("\n", s.Hashes.Select(h => Convert.ToBase64String(Keys.SignHash(mKeys.MobileKey, h)))) + "\n");
                }
                return new KeyValuePair<int, string>(404, "Ismeretlen művelet.");
            }
        }

        /// <summary>The phone opens the session: it approves signing the listed documents.</summary>
        public KeyValuePair<int, string> Phone(string id)
        {
            lock (mSessions)
            {
                Session s;
                if (!mSessions.TryGetValue(id, out s) || s.Cancelled)
                {
                    return new KeyValuePair<int, string>(404, "<html><body>Nincs ilyen aláírási munkamenet.</body></html>");
                }
                s.Approved = true;
                StringBuilder html = new StringBuilder("<html><body><p>Aláírás jóváhagyva: ");
                html.Append(Archive.Escape(mKeys.MobileCertificate.Subject)).Append("</p><ul>");
                foreach (string document in s.Documents)
                {
                    html.Append("<li>").Append(Archive.Escape(document)).Append("</li>");
                }
                return Ok(html.Append("</ul></body></html>").ToString());
            }
        }

        private static KeyValuePair<int, string> Ok(string text) { return new KeyValuePair<int, string>(200, text); }
        private static KeyValuePair<int, string> Waiting() { return new KeyValuePair<int, string>(202, ""); }

        /// <summary>The strings of a JSON array member.</summary>
        private static IEnumerable<string> Strings(string json, string member)
        {
            Match array = Regex.Match(json, "\"" + member + "\"\\s*:\\s*\\[(.*?)\\]", RegexOptions.Singleline);
            if (!array.Success)
            {
                yield break;
            }
            foreach (Match m in Regex.Matches(array.Groups[1].Value, "\"((?:[^\"\\\\]|\\\\.)*)\""))
            {
                yield return Regex.Unescape(m.Groups[1].Value);
            }
        }
    }
}
