namespace Dalbetec.XSign4Net.Pdf
{
    public enum Pades : uint
    {
        /// <summary>
        /// Here disabled is 0. This is the opposite of SignImgMode and SignImgTitleMode, where
        /// enabled is 0.
        /// </summary>
        XS_PADES_DIS, // PAdES not enabled
        XS_PADES_ENA  // PAdES enabled
    }
}
