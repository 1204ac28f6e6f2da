using System.ComponentModel;

namespace Dalbetec.XSign4Net.Pdf
{
    /// <summary>
    /// Az AdES aláírás megfelelősége:
    /// A verify adja vissza.
    /// Korábbi enum értelmezések átjárhatósága miatt a belső számok nem OR-olhatóak.
    /// </summary>
    public enum XSignAdesTypes : uint
    {
        /// <summary>
        /// Nem AdES-nek minősül az aláírás.
        /// </summary>
        [Description("Nem felel meg az AdES-nek")]
        XS_NON_ADES = 0x00000000,

        /// <summary>
        /// Az aláírás PAdES-BES.
        /// </summary>
        [Description("AdES-BES")]
        XS_ADES_BES = 0x00000001,

        /// <summary>
        /// Az aláírás PAdES-EPES.
        /// </summary>
        [Description("AdES-EPES")]
        XS_ADES_EPES = 0x00000002,

        /// <summary>
        /// Az aláírás PAdES-T.
        /// </summary>
        [Description("AdES-T")]
        XS_ADES_T = 0x00000003,

        /// <summary>
        /// Az aláírás PAdES-C.
        /// </summary>
        [Description("AdES-C")]
        XS_ADES_C = 0x00000004,

        /// <summary>
        /// Az aláírás PAdES-X.
        /// </summary>
        [Description("AdES-X")]
        XS_ADES_X = 0x00000005,

        /// <summary>
        /// Az aláírás PAdES-XL.
        /// </summary>
        [Description("AdES-XL")]
        XS_ADES_X_L = 0x00000006,

        /// <summary>
        /// Az aláírás PAdES-A.
        /// </summary>
        [Description("AdES-A")]
        XS_ADES_A = 0x00000007
    }
}
