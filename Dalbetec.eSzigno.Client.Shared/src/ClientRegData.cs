/*
 * Pairs a string with a ClientRegDataType tag; the constructor uses REG_TYPE_REGKEY when no type
 * is passed.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    public struct ClientRegData
    {
        public string regString;
        public ClientRegDataType regType;

        public ClientRegData(string data, ClientRegDataType type = ClientRegDataType.REG_TYPE_REGKEY)
        {
            regType = type;
            regString = data;
        }
    }

    /// <summary>
    /// Type of Registry data.
    /// </summary>
    public enum ClientRegDataType
    {
        REG_TYPE_REGKEY,
        REG_TYPE_SUBS_BASE64
    }
}
