using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// OCSP extension data class.
    /// </summary>
    public class OCSPExtension
    {
        #region members

        /// <summary>
        /// All four values are fixed at construction, so an extension never changes after it is
        /// created.
        /// </summary>
        private readonly bool mCriticality;
        /// <summary>
        /// The OID and value are kept as text exactly as given; nothing here validates or decodes
        /// them.
        /// </summary>
        private readonly string mOID;
        private readonly string mName;
        private readonly string mValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OCSPExtension"/> class.
        /// </summary>
        /// <param name="criticality">if set to <c>true</c> [criticality].</param>
        /// <param name="oid">The oid.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public OCSPExtension(bool criticality, string oid, string name, string value)
        {
            // No argument is checked; null strings are stored and returned by the getters
            // unchanged.
            mCriticality = criticality;
            mOID = oid;
            mName = name;
            mValue = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is critical.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is critical; otherwise, <c>false</c>.
        /// </value>
        public bool Criticality { get { return mCriticality; } }
        
        /// <summary>
        /// Gets the OID.
        /// </summary>
        /// <value>
        /// The OID.
        /// </value>
        public string OID { get { return mOID; } }
        
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get { return mName; } }
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get { return mValue; } }
    }
}
