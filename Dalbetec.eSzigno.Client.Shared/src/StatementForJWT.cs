namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// StatementID + StatementB64 pairs which will be signed in a Json object
    /// </summary>
    public struct StatementForJWT
    {
        /// <summary>
        /// One statement sent for signing; the content is carried base64-encoded.
        /// </summary>
        public string statementId;
        public string statementB64;
    }
}
