/*
 * Turns the managed SignProperties and SignatureComment into one native XS_SIGN_PROPERTIES block
 * and hands its address to native signing code through Pointer. Each non-empty text property gets
 * its own unmanaged XSignString, and that string's pointer goes into the matching struct field. An
 * optional comment document is wrapped the same way. The unmanaged struct is built last, after
 * every pointer field is filled in. The helper objects are held in fields so their memory lives as
 * long as this object. Callers must keep the object alive until the native call returns, then call
 * Dispose.
 */
using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.ES3.Internal;

namespace Dalbetec.XSign4Net.Internal
{
    /// <summary>
    /// Owns every unmanaged allocation that the native properties struct points to, so none of it
    /// may be freed while Pointer is in use.
    /// </summary>
    class XSignSignProperties : IDisposable
    {
        private XS_SIGN_PROPERTIES mSignProperties;
        /// <summary>
        /// Unmanaged copy of mSignProperties, created at the end of the constructor; its Pointer is
        /// the value exposed to callers.
        /// </summary>
        private XSignStruct<XS_SIGN_PROPERTIES> mSignPropertiesStruct;
        private XSignString mSigPolicy;
        private XSignString mSigPlacePostalCode;
        private XSignString mSigPlaceSettlement;
        private XSignString mSigPlaceProvince;
        private XSignString mSigPlaceCountry;
        private XSignString mSignerRole;
        private XSignString mCommitmentType;
        /// <summary>
        /// The managed comment document and its native wrapper are both kept so Dispose can release
        /// each of them.
        /// </summary>
        private XSignInsertDocData mInsertCommentDocData;
        private XSignStruct<XS_INSERT_DOCUMENT_DATA> mCommentDocStruct;

        internal XSignSignProperties(SignProperties signProperties, SignatureComment signatureComment)
        {
            mSignProperties = new XS_SIGN_PROPERTIES();
            // Stores the marshalled size of the struct in its own structSize field, set before any
            // other field.
            mSignProperties.structSize = Convert.ToUInt32(Marshal.SizeOf(typeof(XS_SIGN_PROPERTIES)));
            // When signProperties is null, no text field or commentType is assigned here; the
            // comment document and the struct allocation still follow.
            if (signProperties != null)
            {
                // the signaturePolicy is optional
                if (string.IsNullOrEmpty(signProperties.SignaturePolicy))
                {
                    // A null or empty policy is sent as a zero pointer rather than as an empty
                    // native string; the place, role and commitment fields below follow the same
                    // rule.
                    mSigPolicy = null;
                    mSignProperties.pSignaturePolicy = IntPtr.Zero;
                }
                else
                {
                    mSigPolicy = new XSignString(signProperties.SignaturePolicy);
                    // The XSignString stays in a field because the struct only stores its address;
                    // it must not be disposed before the struct is used.
                    mSignProperties.pSignaturePolicy = mSigPolicy.Pointer;
                }

                // the sigPlacePostalCode is optional
                if (String.IsNullOrEmpty(signProperties.SigPlacePostalCode))
                {
                    mSigPlacePostalCode = null;
                    mSignProperties.pSigPlacePostalCode = IntPtr.Zero;
                }
                else
                {
                    mSigPlacePostalCode = new XSignString(signProperties.SigPlacePostalCode);
                    mSignProperties.pSigPlacePostalCode = mSigPlacePostalCode.Pointer;
                }

                // the sigPlaceSettlement is optional
                if (String.IsNullOrEmpty(signProperties.SigPlaceSettlement))
                {
                    mSigPlaceSettlement = null;
                    mSignProperties.pSigPlaceSettlement = IntPtr.Zero;
                }
                else
                {
                    mSigPlaceSettlement = new XSignString(signProperties.SigPlaceSettlement);
                    mSignProperties.pSigPlaceSettlement = mSigPlaceSettlement.Pointer;
                }

                // the sigPlaceProvince is optional
                if (String.IsNullOrEmpty(signProperties.SigPlaceProvince))
                {
                    mSigPlaceProvince = null;
                    mSignProperties.pSigPlaceProvince = IntPtr.Zero;
                }
                else
                {
                    mSigPlaceProvince = new XSignString(signProperties.SigPlaceProvince);
                    mSignProperties.pSigPlaceProvince = mSigPlaceProvince.Pointer;
                }

                // the sigPlaceCountry is optional
                if (String.IsNullOrEmpty(signProperties.SigPlaceCountry))
                {
                    mSigPlaceCountry = null;
                    mSignProperties.pSigPlaceCountry = IntPtr.Zero;

                }
                else
                {
                    mSigPlaceCountry = new XSignString(signProperties.SigPlaceCountry);
                    mSignProperties.pSigPlaceCountry = mSigPlaceCountry.Pointer;
                }

                // the signerRole is optional
                if (String.IsNullOrEmpty(signProperties.SignerRole))
                {
                    mSignerRole = null;
                    mSignProperties.pSignerRole = IntPtr.Zero;
                }
                else
                {
                    mSignerRole = new XSignString(signProperties.SignerRole);
                    mSignProperties.pSignerRole = mSignerRole.Pointer;
                }

                // the commitmentType is optional
                if (String.IsNullOrEmpty(signProperties.CommitmentType))
                {
                    mCommitmentType = null;
                    mSignProperties.pCommitmentType = IntPtr.Zero;
                }
                else
                {
                    mCommitmentType = new XSignString(signProperties.CommitmentType);
                    mSignProperties.pCommitmentType = mCommitmentType.Pointer;
                }

                // Copied on every non-null signProperties, whatever its value, by casting the enum
                // to uint.
                mSignProperties.commentType = (uint)signProperties.CommentType;
            }

            // comment document is optional
            if (signatureComment == null)
            {
                mInsertCommentDocData = null;
                mCommentDocStruct = null;
                mSignProperties.pCommentDoc = IntPtr.Zero;
            }
            else
            {
                // Strips one leading dot, so ".pdf" becomes "pdf" while "..pdf" becomes ".pdf"; a
                // null Extension throws at StartsWith.
                string ci_ext = signatureComment.Extension;
                if (ci_ext.StartsWith("."))
                {
                    ci_ext = ci_ext.Substring(1);
                }
                mInsertCommentDocData = new XSignInsertDocData(signatureComment.Content, signatureComment.Title, signatureComment.MIMEType, ci_ext, Transformations.Base64); // Base64 is needed only for the native API
                // The document data is wrapped in its own unmanaged struct so that pCommentDoc can
                // hold its address inside the outer struct.
                mCommentDocStruct = new XSignStruct<XS_INSERT_DOCUMENT_DATA>(mInsertCommentDocData.InsertDocData);
                mSignProperties.pCommentDoc = mCommentDocStruct.Pointer;
            }

            // Must come after every field assignment above, so the struct built from
            // mSignProperties already holds all the pointers and commentType.
            mSignPropertiesStruct = new XSignStruct<XS_SIGN_PROPERTIES>(mSignProperties);
        }

        /// <summary>
        /// Returns the allocated unmanaged pointer. This value is used internally
        /// by the <see cref="Dalbetec.XSign4Net.PI.PDFSig"/> class and should not be modified.
        /// </summary>
        internal IntPtr Pointer
        {
            get
            {
                // Valid only until Dispose frees the underlying struct.
                return mSignPropertiesStruct.Pointer;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the allocated unmanaged memory.
        /// </summary>
        public void Dispose()
        {
            // Frees the outer struct first, then the strings and the comment document it points
            // to; the optional members are checked for null because the constructor leaves them
            // unset when their input is empty.
            mSignPropertiesStruct.Dispose();
            if (mSigPolicy != null) mSigPolicy.Dispose();
            if (mSigPlacePostalCode != null) mSigPlacePostalCode.Dispose();
            if (mSigPlaceSettlement != null) mSigPlaceSettlement.Dispose();
            if (mSigPlaceProvince != null) mSigPlaceProvince.Dispose();
            if (mSigPlaceCountry != null) mSigPlaceCountry.Dispose();
            if (mSignerRole != null)mSignerRole.Dispose();
            if (mCommitmentType != null) mCommitmentType.Dispose();
            if (mCommentDocStruct != null) mCommentDocStruct.Dispose();
            if (mCommentDocStruct!=null) mCommentDocStruct.Dispose();
            if (mInsertCommentDocData != null) mInsertCommentDocData.Dispose();
        }

        #endregion
    }
}
