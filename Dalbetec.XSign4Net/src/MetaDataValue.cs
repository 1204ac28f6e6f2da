namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Data structure for a meta data value
    /// </summary>
    public class MetaDataValue
    {
        /// <summary>
        /// Value of the meta data
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Display name of the meta data
        /// </summary>
        public string DisplayName { get; set; }
    }
}
