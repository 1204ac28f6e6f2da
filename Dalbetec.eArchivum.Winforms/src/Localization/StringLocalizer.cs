/*
 * Turns file statuses into fixed Hungarian display labels, and turns resource-defined strings back
 * into validation-part and AdES-type enum values. Both parsers compare their input with strings
 * read through the generated Resources class, so the text they accept follows the resource culture
 * in effect. Input that matches nothing throws ArgumentException.
 */
using Dalbetec.eArchivum.Winforms.Properties;
using Dalbetec.ArchivesClient.Mass;
using Dalbetec.XSign4Net;
using System;

namespace Dalbetec.eArchivum.Winforms.Localization
{
    public static class StringLocalizer
    {
        /// <summary>
        /// A status outside the listed cases gets the default label instead of an exception.
        /// </summary>
        public static string ToString(FileStatus status)
        {
            switch (status)
            {
                case FileStatus.Undefined:
                    return "Nem definiált";
                case FileStatus.Sendable:
                    return "Küldésre vár";
                case FileStatus.Sent:
                    return "Átvételi elismervényre vár";
                case FileStatus.Confirmed:
                    return "Archivált";
                case FileStatus.Archived:
                    return "Archivált <lokálisan nem elérhető>";
                case FileStatus.Error:
                    return "Hibás";
                default:
                    return "Ismeretlen";
            }
        }

        /// <summary>
        /// Checks run in order with exact, case-sensitive string equality, and the first match
        /// wins.
        /// </summary>
        public static ValidationXmlParts ToValidationXmlParts(this string str)
        {
            if (str == Resources.XSL_TYPECOUNTERSIGNATURE) return ValidationXmlParts.COUNTERSIG;
            if (str == Resources.XSL_TYPEEACKNOWLEDGEMENT) return ValidationXmlParts.ACK;
            // The dossier type string yields XSIG rather than a value of its own.
            if (str == Resources.XSL_TYPEEDOSSIER) return ValidationXmlParts.XSIG;
            if (str == Resources.XSL_TYPESIGNATURE) return ValidationXmlParts.SIGNATURE;
            if (str == Resources.XSL_TYPETIMESTAMP) return ValidationXmlParts.TIMESTAMP;

            throw new ArgumentException(string.Format("Unknown validation xml part name: {0}", str), nameof(str));
        }

        public static XSignAdesType ToAdesType(this string str)
        {
            if (str == Resources.XSL_S_XADES_BES) return XSignAdesType.XS_ADES_BES;
            if (str == Resources.XSL_S_XADES_EPES) return XSignAdesType.XS_ADES_EPES;
            // From T upward, the plain and EPES spellings of a level give the same value:
            // XSL_S_XADES_T and XSL_S_XADES_T_EPES both return XS_ADES_T.
            if (str == Resources.XSL_S_XADES_T_EPES || str == Resources.XSL_S_XADES_T) return XSignAdesType.XS_ADES_T;
            if (str == Resources.XSL_S_XADES_C_EPES || str == Resources.XSL_S_XADES_C) return XSignAdesType.XS_ADES_C;
            if (str == Resources.XSL_S_XADES_X_EPES || str == Resources.XSL_S_XADES_X) return XSignAdesType.XS_ADES_X;
            if (str == Resources.XSL_S_XADES_XL_EPES || str == Resources.XSL_S_XADES_XL) return XSignAdesType.XS_ADES_X_L;
            if (str == Resources.XSL_S_XADES_A_EPES || str == Resources.XSL_S_XADES_A) return XSignAdesType.XS_ADES_A;

            // The exception carries "str" as its parameter name.
            throw new ArgumentException(string.Format("Unknown AdES type string: {0}", str), nameof(str));
        }
    }
}
