namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// OK is zero and the default value, so an unset field means OK.
    /// </summary>
    public enum DlgResult
    {
        /// <summary>
        /// OK-t kell tenni a dialógusra.
        /// </summary>
        OK,
        /// <summary>
        /// Finish-t kell tenni a dialógusra.
        /// </summary>
        FINISH
    }
}
