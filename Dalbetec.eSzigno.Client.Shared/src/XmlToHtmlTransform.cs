/*
 * Turns an XML file into HTML with an XSLT stylesheet. The stylesheet is either named directly, or
 * found through the XML file's xml-stylesheet processing instruction. In that case only its file
 * name is looked up in the given directory, and if it is missing there it is downloaded from an
 * absolute href and saved into that directory. Both constructors check their inputs up front and
 * report problems as XmlToHtmlTransformException. ToHtmlFile then runs the transform and checks
 * the output for opening and closing html tags.
 */
using Dalbetec.Common;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class XmlToHtmlTransform
    {
        private string mXmlFilePath;
        private string mXslFilePath;
        private Uri mUri;

        /// <summary>
        /// All three arguments must be non-empty and both files must already exist; no file content
        /// is read here.
        /// </summary>
        public XmlToHtmlTransform(string xmlFilePath, string xslDirPath, string xslFileName)
        {
            if (String.IsNullOrEmpty(xmlFilePath))
            {
                throw new XmlToHtmlTransformException("xmlFilePath is null");
            }

            if (String.IsNullOrEmpty(xslDirPath))
            {
                throw new XmlToHtmlTransformException("xslDirPath is null");
            }

            if (String.IsNullOrEmpty(xslFileName))
            {
                throw new XmlToHtmlTransformException("xslFileName is null");
            }

            mXmlFilePath = xmlFilePath;

            FileInfo xmlFileInfo = new FileInfo(mXmlFilePath);
            if (!xmlFileInfo.Exists)
            {
                throw new XmlToHtmlTransformException("The xml file does not exist!", new FileNotFoundException(mXmlFilePath + " file does not exist"));
            }

            mXslFilePath = Path.Combine(xslDirPath, xslFileName);
            FileInfo xslFileInfo = new FileInfo(mXslFilePath);
            if (!xslFileInfo.Exists)
            {
                throw new XmlToHtmlTransformException("The xsl file does not exist!", new FileNotFoundException(mXslFilePath + " file does not exist"));
            }
        }

        /// <summary>
        /// The XML is loaded with a null resolver, so external resources it references are not
        /// fetched, and the stylesheet path is then derived from its xml-stylesheet instruction.
        /// </summary>
        public XmlToHtmlTransform(string xmlFilePath, string xslDirPath)
        {
            if (String.IsNullOrEmpty(xmlFilePath))
            {
                throw new XmlToHtmlTransformException("xmlFilePath is null");
            }

            if (String.IsNullOrEmpty(xslDirPath))
            {
                throw new XmlToHtmlTransformException("xslDirPath is null");
            }

            mXmlFilePath = xmlFilePath;

            FileInfo xmlFileInfo = new FileInfo(mXmlFilePath);
            if (!xmlFileInfo.Exists)
            {
                throw new XmlToHtmlTransformException("The xml file does not exist!", new FileNotFoundException(mXmlFilePath + " file does not exist"));
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(mXmlFilePath);
            string xslPath;

            XmlProcessingInstruction xmlProcessing = xmlDoc.SelectSingleNode("processing-instruction('xml-stylesheet')") as XmlProcessingInstruction;

            if (xmlProcessing != null)
            {
                // Takes the first double-quoted href value, matched non-greedily; a single-quoted
                // href does not match and leaves mXslFilePath null.
                Match match = Regex.Match(xmlProcessing.Data, "href=\"(?<url>.*?)\"");
                if (match.Success)
                {
                    xslPath = match.Groups["url"].Value;
                    if (!String.IsNullOrEmpty(xslPath))
                    {
                        // Only the part after the last '/' is kept, so an href ending in /x/a.xsl
                        // resolves to a.xsl inside xslDirPath; an href with no slash is combined
                        // unchanged and gets no Uri.
                        int slashPos = xslPath.LastIndexOf("/");
                        if (slashPos > -1)
                        {
                            mXslFilePath = Path.Combine(xslDirPath, Path.GetFileName(xslPath.Substring(slashPos + 1)));
                            try
                            {
                                // A relative href such as s/a.xsl throws UriFormatException here,
                                // which leaves mUri null, so the stylesheet can then only come
                                // from the local directory.
                                mUri = new Uri(xslPath);
                            }
                            catch (UriFormatException) { }
                        }
                        else
                        {
                            mXslFilePath = Path.Combine(xslDirPath, xslPath);
                        }
                    }
                }
            }

            // Reached when there is no instruction, no double-quoted href, or an empty href.
            if (mXslFilePath == null)
            {
                throw new XmlToHtmlTransformException("The xml-stylesheet processing instruction in the xml file can not be found!", new NullReferenceException("mXslFilePath is null"));
            }

            FileInfo xslFileInfo = new FileInfo(mXslFilePath);

            if (!xslFileInfo.Exists)
            {
                // Without an absolute Uri a missing local file is an error; otherwise the
                // stylesheet is downloaded.
                if (mUri == null)
                {
                    throw new XmlToHtmlTransformException("The xsl file does not exist!", new FileNotFoundException(mXslFilePath + " file does not exist"));
                }

                HttpDownloader httpDownloader = new HttpDownloader();
                using (MemoryStream stream = httpDownloader.Download(mUri, true))
                {
                    try
                    {
                        // The download is parsed as XML before being written to mXslFilePath, so
                        // an empty or malformed response is wrapped as an invalid stylesheet and
                        // nothing is saved.
                        if (stream.Length == 0)
                        {
                            throw new IOException("The XSLT length is 0!");
                        }
                        XmlDocument xslDoc = new XmlDocument();
                        xslDoc.XmlResolver = null;
                        xslDoc.Load(stream);
                        xslDoc.Save(mXslFilePath);
                    }
                    catch (Exception e)
                    {
                        throw new XmlToHtmlTransformException("Not valid stylesheet!", e);
                    }
                }
            }
        }

        public string XslFilePath
        {
            get { return mXslFilePath; }
        }

        public string XmlFilePath
        {
            get { return mXmlFilePath; }
        }

        /// <summary>
        /// Compiles the stylesheet on each call, writes the result to htmlFilePath, and reads it
        /// back to check case-insensitively for both &lt;html and &lt;/html&gt;. Every failure,
        /// including a missing tag, is wrapped again as a conversion failure, and the output file
        /// is left in place.
        /// </summary>
        public void ToHtmlFile(string htmlFilePath)
        {
            try
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(mXslFilePath);
                xslt.Transform(mXmlFilePath, htmlFilePath);
                string html = File.ReadAllText(htmlFilePath);

                bool htmlHeaderExists = html.IndexOf("<html", StringComparison.InvariantCultureIgnoreCase) > -1;
                bool htmlFooterExists = html.IndexOf("</html>", StringComparison.InvariantCultureIgnoreCase) > -1;
                if (!htmlHeaderExists || !htmlFooterExists)
                {
                    throw new XmlToHtmlTransformException("The HTML tag is missing!");
                }
            }
            catch (Exception e)
            {
                throw new XmlToHtmlTransformException("The conversion failed!", e);
            }
        }
    }
}
