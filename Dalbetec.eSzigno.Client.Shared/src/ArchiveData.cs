/*
 * Turns a container validation result into a WinForms tree plus a flat list of archive findings.
 * BuildValidationTree adds a node for the dossier and one per document, recursing into nested
 * dossiers with the same error list and icon cache. It also adds one node per signature, which
 * ValidateSignatureNode creates and classifies. Whether a frame signature was seen is passed down
 * into each recursion, so an inner unsigned document is reported only when no enclosing level is
 * signed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Validation;
using Dalbetec.Sdk.Commons;
using Dalbetec.Windows.Forms.Icons;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class ArchiveData
    {
        /// <summary>
        /// Maps Dublin Core element names to the longest text accepted before a warning is raised.
        /// For example, a dc:title of 300 characters exceeds 256 and adds one
        /// ARCHIVE_META_LENGTH_WARNING carrying the key "dc:title". An over-long value is not
        /// shortened here.
        /// </summary>
        public static readonly Dictionary<String, int> MaxLengths = new Dictionary<string, int>()
        {
            { "dc:title", 256},
            { "dc:creator", 256},
            { "dc:subject", 1024},
            { "dc:description", 256},
            { "dc:contributor", 256},
            { "dc:type", 256},
            { "dc:format", 256},
            { "dc:identifier", 256},
            { "dc:source", 4000},
            { "dc:language", 128},
            { "dc:coverage", 256},
            { "dc:rights", 4000},
            { "dc:relation", 512},
            { "dc:publisher", 256},
            { "dc:extent", 256}
        };

        /// <summary>
        /// Creates the tree node for one signature, labelled with the signer, sets its icon and
        /// appends findings to validationResult. Returns false only for a timestamp, so callers do
        /// not count a timestamp as a signature.
        /// </summary>
        private static bool ValidateSignatureNode(TreeNode docNode, SignatureValidationResult sigRes, List<ArchiveErrorElement> validationResult, out TreeNode sigNode)
        {
            bool isSignature = true;

            sigNode = new TreeNode(sigRes.Signer);

            String sigImg = null;

            // Type is compared with localized text, so timestamp detection depends on the result
            // carrying the same localized string.
            if (LocalizedString.Instance.timestamp.Equals(sigRes.Type))
            {   
                sigImg = "ts";
                validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_TIMESTAMP_WARNING, sigNode));
                isSignature = false;
            }
            else
            {
                sigImg = IconCache.GetSigImgKey(sigRes.AdesType);

                if (LocalizedString.Instance.countersig.Equals(sigRes.Type))
                {
                    // Countersignatures reuse the AdES icon key with every "x-" substring
                    // replaced, which selects the countersignature variant of the icon.
                    sigImg = sigImg.Replace("x-", "ellenjegyzés-");
                }

                // If reading Extensible throws, the exception is swallowed and no not-applicable
                // finding is added.
                try
                {
                    if (!sigRes.Extensible)
                    {
                        validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_NOT_APPLICABLE, sigNode));
                    }
                }
                catch (Exception)
                {
                    // Silent
                }
            }

            // An invalid result is reported only when Applicable is set, and this holds for
            // timestamps as well as signatures.
            if (!sigRes.Valid && sigRes.Applicable)
            {
                validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_DOC_SIGN_INVALID, sigNode));
            }

            sigNode.ImageKey = sigImg;
            sigNode.SelectedImageKey = sigImg;

            return isSignature;
        }

        /// <summary>
        /// hasFrameSig is passed by value, so changes made to it here never reach the caller.
        /// Findings from every nesting level go into the one shared validationResult list.
        /// </summary>
        public static void BuildValidationTree(TreeNodeCollection dossierNodeCollection, List<ArchiveErrorElement> validationResult, IContainerValidationResult dossierXML, ArchiveNodeType rootType, FileIconCache icons, bool hasFrameSig)
        {
            TreeNode dossierNode = null;

            // An inner dossier is labelled with the localized dossier-content text and an "empty"
            // icon, which is loaded explicitly. Other roots use the dossier title and the "of"
            // key.
            if (rootType != ArchiveNodeType.ARCHIVE_NODE_INNER_DOCUMENT)
            {
                dossierNode = new TreeNode(dossierXML.Title);
                dossierNode.ImageKey = "of";
                dossierNode.SelectedImageKey = "of";
            }
            else
            {
                dossierNode = new TreeNode(LocalizedString.Instance.dossier_content);
                dossierNode.ImageKey = "empty";
                dossierNode.SelectedImageKey = "empty";
                icons.LoadIcon("empty");
            }

            dossierNodeCollection.Add(dossierNode);

            List<TreeNode> envelopedNodes = new List<TreeNode>();

            // Frame signatures are evaluated before any document, so hasFrameSig is final by the
            // time documents and nested dossiers are processed. Their nodes are held back and
            // appended at the end, which places them after the document nodes.
            foreach (SignatureValidationResult sigRes in dossierXML.GetFrameSignatureValidationResults())
            {
                TreeNode sigNode;

                // The call stands to the left of || so it runs for every signature. With the
                // operands swapped, node creation and findings would be skipped once a frame
                // signature is known.
                hasFrameSig = ValidateSignatureNode(dossierNode, sigRes, validationResult, out sigNode) || hasFrameSig;

                envelopedNodes.Add(sigNode);
            }

            List<TreeNode> plainDocNodes = new List<TreeNode>();
            
            foreach (DocumentValidationResult result in dossierXML.GetDocumentValidationResults())
            {
                TreeNode docNode = null;

                DossierValidationResult dossierResult = result.GetDossierValidationResult();
                bool isNestedDossier = dossierResult != null;

                if (isNestedDossier)
                {
                    TreeNode nestedDossierRoot = new TreeNode(result.Title);
                    nestedDossierRoot.ImageKey = "of";
                    nestedDossierRoot.SelectedImageKey = "of";
                    dossierNode.Nodes.Add(nestedDossierRoot);

                    // The nested result takes the document's title before recursion. The recursive
                    // call receives the current hasFrameSig, so frame signatures of outer levels
                    // also cover inner documents.
                    dossierResult.Title = result.Title;
                    BuildValidationTree(nestedDossierRoot.Nodes, validationResult, dossierResult, ArchiveNodeType.ARCHIVE_NODE_INNER_DOCUMENT, icons, hasFrameSig);

                    docNode = nestedDossierRoot;
                }
                else
                {
                    docNode = new TreeNode(result.Title);

                    String fileKey = FileUtils.CalculateExtension("." + result.FileExtension, result.MimeType);
                    docNode.ImageKey = fileKey;
                    docNode.SelectedImageKey = fileKey;
                    icons.LoadIcon(fileKey);

                    dossierNode.Nodes.Add(docNode);
                }

                bool hasDocumentSig = false;

                foreach (SignatureValidationResult sigRes in result.GetSignatureValidationResults())
                {
                    TreeNode sigNode;

                    hasDocumentSig = ValidateSignatureNode(docNode, sigRes, validationResult, out sigNode) || hasDocumentSig;

                    docNode.Nodes.Add(sigNode);
                }

                //In case of Inform and Recipisse the dossier is packaged, not signed, and this is valid
                if (!hasDocumentSig && !isNestedDossier)
                {
                    // Unsigned plain documents are only collected here. Whether they are reported
                    // depends on frame signatures, which are checked after the loop.
                    plainDocNodes.Add(docNode);
                }

                // CompletelySupported information
                try
                {
                    // A failed format check is an error when neither a frame signature nor a
                    // document signature exists, and a warning otherwise. An exception from
                    // FormatOK is swallowed and adds nothing.
                    if (!result.FormatOK)
                    {
                        if (!hasFrameSig && !hasDocumentSig)
                        {
                            validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_FORMAT_CHECKED_ERROR, docNode));
                        }
                        else
                        {
                            validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_FORMAT_CHECKED_WARNING, docNode));
                        }
                    }
                }
                catch (Exception)
                {
                    // Silent
                }
            }

            // Example: an inner dossier with no frame signature and two unsigned documents yields
            // three ARCHIVE_DOC_NOT_SIGNED entries, one per document and one for the dossier node.
            if (!hasFrameSig && plainDocNodes.Count > 0)
            { 
                foreach (TreeNode docNode in plainDocNodes)
                {
                    validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_DOC_NOT_SIGNED, docNode));
                }

                if (rootType == ArchiveNodeType.ARCHIVE_NODE_INNER_DOCUMENT)
                {
                    validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_DOC_NOT_SIGNED, dossierNode));
                }
            }

            // Missing metadata adds a single ARCHIVE_NO_METADATA finding with a null node.
            // Otherwise the value of each MaxLengths key is measured through GetMetadata.
            if (rootType == ArchiveNodeType.ARCHIVE_NODE_TOP_DOSSIER)
            {
                if (dossierXML.HasMetaData())
                {
                    foreach (KeyValuePair<String, int> entry in MaxLengths)
                    {
                        if (dossierXML.GetMetadata(entry.Key).Length > entry.Value)
                        {
                            validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_META_LENGTH_WARNING, entry.Key));
                        }
                    }
                }
                else
                {
                    validationResult.Add(new ArchiveErrorElement(ArchiveErrorType.ARCHIVE_NO_METADATA, null));
                }
            }

            foreach (TreeNode sigNode in envelopedNodes)
            {
                dossierNode.Nodes.Add(sigNode);
            }
        }
    }
}
