using System.ComponentModel;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Az XAdES aláírás megfelelősége:
    /// A verify adja vissza.
    /// Korábbi enum értelmezések átjárhatósága miatt a belső számok nem OR-olhatóak.
    /// </summary>
    public enum XSignXadesTypes : uint
    {
        /// <summary>
        /// Nem XAdES-nek minősül az aláírás.
        /// </summary>
        [Description("Nem felel meg a XAdES-nek")]
        XS_NON_XADES = 0x00000000,

        /// <summary>
        /// Az aláírás XAdES-BES.
        /// </summary>
        [Description("XAdES-BES")]
        XS_XADES_BES = 0x00000001,

        /// <summary>
        /// Az aláírás XAdES-EPES.
        /// </summary>
        [Description("XAdES-EPES")]
        XS_XADES_EPES = 0x00000002,

        /// <summary>
        /// Az aláírás XAdES-T.
        /// </summary>
        [Description("XAdES-T")]
        XS_XADES_T = 0x00000003,

        /// <summary>
        /// Az aláírás XAdES-C.
        /// </summary>
        [Description("XAdES-C")]
        XS_XADES_C = 0x00000004,

        /// <summary>
        /// Az aláírás XAdES-X.
        /// </summary>
        [Description("XAdES-X")]
        XS_XADES_X = 0x00000005,

        /// <summary>
        /// Az aláírás XAdES-XL.
        /// </summary>
        [Description("XAdES-XL")]
        XS_XADES_X_L = 0x00000006,

        /// <summary>
        /// Az aláírás XAdES-A.
        /// </summary>
        [Description("XAdES-A")]
        XS_XADES_A = 0x00000007
    }
}
