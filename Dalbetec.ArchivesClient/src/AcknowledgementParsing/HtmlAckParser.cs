/*
 * Extracts the hash and the retry-notice flag from an HTML information sheet. Parse reads the
 * whole file as ISO-8859-2, walks its tags with HtmlReader and passes every META tag to ParseMeta.
 * ParseMeta classifies the tag as a hash meta, a retry-notice meta or neither. Parse stops once
 * two hash or retry metas have been counted. Otherwise it keeps what it found by the end of the
 * document and fails only when nothing was found. A later meta of the same kind overwrites the
 * value of an earlier one.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using log4net;
using Dalbetec.Common.Html;
using Dalbetec.Security.Cryptography;
using Dalbetec.Common;

namespace Dalbetec.ArchivesClient.AcknowledgementParsing
{
    /// <summary>
    /// Result of classifying one META tag in ParseMeta.
    /// </summary>
    enum MetaType
    {
        Hash,
        RetryNotice,
        Unknown
    }

    public class HtmlAckParser : IAcknowledgementParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HtmlAckParser));
        //A régi ÁNYK ("felfrissített ÁNYK") adatbevitel form a saját kódolását használja
        private static readonly Encoding ARCHIVES_ENCODING = Encoding.GetEncoding("ISO-8859-2");

        public Acknowledgement Parse(System.IO.FileInfo file)
        {
            // Two metas are expected: one hash and one retry notice. The counter does not check
            // which kinds were seen. Two hash metas therefore also end the scan, with the second
            // hash kept and retryNotice still false.
            const Int32 META_COUNT = 2;

            // The zero value stays in place when no hash meta is found. A sheet with only a
            // retry-notice META still yields an Acknowledgement with this algorithm value and a
            // null hash.
            HashAlgorithms hashAlgorithm = 0;
            byte[] hashValue = null;
            var retryNotice = false;

            string data;
            using (var sr = new StreamReader(file.FullName, ARCHIVES_ENCODING))
            {
                data = sr.ReadToEnd();
            }

            var foundMetaCount = 0;
            string algName = null;
            byte[] value = null;
            var metaRetryNotice = false;


            HtmlReader reader = new HtmlReader(data);
            //végigiterálja az elemeket
            while (reader.MoveNext())
            {
                //ha tag:
                if (reader.ElementType == HtmlElementType.Tag)
                {
                    //ha META tag:
                    if (reader.Text.ToLower() == "meta")
                    {
                        // Each call resets its retry flag to false, so the flag is read into a
                        // separate local and retryNotice keeps it once a notice has been seen.
                        switch (ParseMeta(reader, out algName, out value, out metaRetryNotice))
                        {
                            // Unrelated META tags are not counted toward META_COUNT.
                            case MetaType.Unknown:
                                break;
                            // ParseMeta has already trimmed and upper-cased algName, so an
                            // es3mdtip value of "sha256 " arrives here as "SHA256". A name such as
                            // "SHA-256" throws UnknownHashAlgorithmException and aborts the whole
                            // parse.
                            case MetaType.Hash:
                                //a hash-elő algoritmus vagy SHA-1 vagy SHA-256 lehet
                                if (algName == "SHA1")
                                {
                                    hashAlgorithm = HashAlgorithms.SHA1;
                                }
                                else if (algName == "SHA256")
                                {
                                    hashAlgorithm = HashAlgorithms.SHA256;
                                }
                                else
                                {
                                    throw new UnknownHashAlgorithmException(string.Format("Unsupported hash algorithm: {0}", algName), algName);
                                }
                                hashValue = value;
                                foundMetaCount++;
                                // Example: a hash META followed by a retry META brings the count
                                // to 2, so Parse returns at once and ignores any later META tags.
                                if (foundMetaCount == META_COUNT)
                                {
                                    //visszatérünk a hash értékkel:
                                    return new Acknowledgement(file, hashAlgorithm, hashValue, false, retryNotice, AcknowledgementType.Html);
                                }
                                break;
                            case MetaType.RetryNotice:
                                // metaRetryNotice is always true here, because ParseMeta sets it
                                // just before returning RetryNotice.
                                retryNotice = metaRetryNotice;
                                foundMetaCount++;
                                if (foundMetaCount == META_COUNT)
                                {
                                    //visszatérünk a hash értékkel:
                                    return new Acknowledgement(file, hashAlgorithm, hashValue, false, retryNotice, AcknowledgementType.Html);
                                }
                                break;
                        }

                    }
                }
            }

            // Reaching this point means fewer than two metas were counted. With exactly one, the
            // missing part keeps its default: a null hash or a false retry flag.
            if (foundMetaCount == 0)
            {
                throw new BadAcknowledgementException(string.Format("A {0} fájl nem tartalmaz hash információt", file.FullName));
            }
            else
            {
                return new Acknowledgement(file, hashAlgorithm, hashValue, false, retryNotice, AcknowledgementType.Html);
            }
        }

        /// <summary>
        /// Returns Hash when the META carries a non-empty algorithm and hex content. These come
        /// either as name="digest" with algorithm and content attributes, or as es3mdtip and es3md
        /// attributes, and the digest form wins when both are present. Otherwise it returns
        /// RetryNotice if the lower-cased message attribute matches one of two fixed phrases, and
        /// Unknown in every other case. All out values are reset first, so no value carries over
        /// from an earlier call.
        /// </summary>
        private MetaType ParseMeta(HtmlReader reader, out String algName, out byte[] value, out bool retryNotice)
        {
            algName = null;
            value = null;
            retryNotice = false;
            string algorithm = String.Empty;
            string content = String.Empty;
            //A régi ÁNYK (felfrissített ÁNYK) esetén a <META> elemek egyike se name="digest", de van benne attribútum
            if (reader.Attributes.ContainsKey("name") && reader.Attributes["name"] == "digest" && reader.Attributes.ContainsKey("algorithm") && reader.Attributes.ContainsKey("content"))
            {
                algorithm = reader.Attributes["algorithm"];
                content = reader.Attributes["content"];
                log.DebugFormat("Found digest attribute: algorithm={0} content={1}", algorithm, content);
            }
            else if (reader.Attributes.ContainsKey("es3mdtip") && reader.Attributes.ContainsKey("es3md"))
            {
                // The es3 values are lower-cased here and upper-cased later. Lower-case hex
                // decodes the same as upper-case, so the content is unaffected.
                algorithm = reader.Attributes["es3mdtip"].ToLower();
                content = reader.Attributes["es3md"].ToLower();
                log.DebugFormat("Found es3mdtip attribute: es3mdtip={0} es3md={1}", algorithm, content);
            }

            // A digest-style META whose algorithm or content is empty falls through to the message
            // check instead of being treated as a hash.
            if (!String.IsNullOrEmpty(algorithm) && !String.IsNullOrEmpty(content))
            {
                //beolvassuk a hash értéket
                //a META content attribútumának értéke a hash értéket tartalmazza Hex-ben kifejezve
                try
                {
                    List<Byte> listValue = new List<Byte>();
                    // Decodes two hex characters per byte, for example "0aff" becomes {0x0A,
                    // 0xFF}. An odd length makes Substring run past the end and throw
                    // ArgumentOutOfRangeException, which is rethrown as
                    // BadAcknowledgementException. Non-hex characters raise FormatException from
                    // Convert.ToByte, which this catch does not handle.
                    for (int i = 0; i < content.Length; i += 2)
                    {
                        listValue.Add(Convert.ToByte(content.Substring(i, 2), 16));
                    }

                    algName = algorithm.Trim().ToUpper();
                    value = listValue.ToArray();

                    return MetaType.Hash;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    throw new BadAcknowledgementException("Unable to extract hash value from acknowledgement.", ex);
                }
            }
            else
            {
                //ebben nem lehet benne digest, visszatérünk és kivesszük belőle
                //a message értéket hátha az éppen "Ismételt archiválási kérelem"
                log.DebugFormat("No hash data found! Let's search for ismetelt archivalasi kerelem");
                if (reader.Attributes.ContainsKey("message"))
                {
                    var message = reader.Attributes["message"].ToLower();
                    // Both phrases are compared after ToLower, and either one marks the sheet as a
                    // retry notice.
                    if (message == "ismételt archiválási kérelem" || message == "archivált")
                    {
                        retryNotice = true;
                        log.Debug("This META is an Ismételt archiválási kérelem message.");
                        return MetaType.RetryNotice;
                    }
                    else
                    {
                        return MetaType.Unknown;
                    }
                }
                return MetaType.Unknown;
            }
        }
    }
}
