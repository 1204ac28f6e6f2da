/*
 * A metadata value with its display name, both strings staying null until set.
 */
namespace Dalbetec.XSign4Net
{
    public class XSignMetaDataValue
    {
        public string Value { get; set; }
        public string DisplayName { get; set; }

        public XSignMetaDataValue()
        {
        }
    }
}
