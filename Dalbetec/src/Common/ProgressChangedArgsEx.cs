using System.ComponentModel;

namespace Dalbetec.Common
{
    /// <summary>
    /// Folyamat változás eseményének kiterjesztett argumentuma.
    /// </summary>
    public class ProgressChangedArgsEx : ProgressChangedEventArgs
    {
        private ProgressLength mProgressLength;
        private string mStatusMessage;

        /// <summary>
        /// ProgressChangeArgsEx példányosítása
        /// </summary>
        /// <param name="statusMessage">Folyamat testreszabott üzenet szövege. Ha nem adjuk meg null referenciaként, akkor a(z) n% kiírás marad érvényben.</param>
        /// <param name="percentage">Folyamat százaléka.</param>
        /// <param name="progressLength">Folyamat hossz.</param>
        public ProgressChangedArgsEx(string statusMessage, int percentage, ProgressLength progressLength) 
            : base(percentage, null)
        {
            mStatusMessage = statusMessage;
            mProgressLength = progressLength;
        }

        /// <summary>
        /// Folyamat hossz.
        /// </summary>
        public ProgressLength ProgressLength
        {
            get { return mProgressLength; }
        }

        /// <summary>
        /// Folyamat állapota.
        /// </summary>
        public string StatusMessage
        {
            get { return mStatusMessage; }
        }
    }
}
