namespace Dalbetec.ArchivesClient.Mass
{
    /// <summary>
    /// Tértivevények visszatöltéséwnek eredménye.
    /// </summary>
    public class ConfirmResult
    {
        private int mConfirmCount;
        private int mNotConfirmCount;
        private int mErrorCount;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="confirmCount">Visszatöltött tértivevények.</param>
        /// <param name="notConfirmCount">Nem sikerült visszatöltenni a tértivevényeket.</param>
        /// <param name="errorCount">Belsõ hiba.</param>
        public ConfirmResult(int confirmCount, int notConfirmCount, int errorCount)
        {
            mConfirmCount = confirmCount;
            mNotConfirmCount = notConfirmCount;
            mErrorCount = errorCount;
        }
        /// <summary>
        /// Visszatöltött tértivevények.
        /// </summary>
        public int ConfirmCount
        {
            get { return mConfirmCount; }
        }

        /// <summary>
        /// Ebből azok a tértivevények amelyeket nem sikerült visszatölteni.
        /// </summary>
        public int NotConfirmCount
        {
            get { return mNotConfirmCount; }
        }

        /// <summary>
        /// Ebből azok a tertértivevények amelyekwet belsõ hiba miatt nem sikerült visszatölteni.
        /// </summary>
        public int ErrorCount
        {
            get { return mErrorCount; }
        }
    }
}
