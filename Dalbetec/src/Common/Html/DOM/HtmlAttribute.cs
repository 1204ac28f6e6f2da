/*
 * Immutable attribute name and string value as the reader parsed them; only this assembly can
 * create one.
 */
namespace Dalbetec.Common.Html.DOM
{
    public class HtmlAttribute
    {
        private string mName;
        private string mStringValue;

        internal HtmlAttribute(string name, string stringValue)
        {
            mName = name;
            mStringValue = stringValue;
        }

        public string Name
        {
            get { return mName; }
        }

        public string StringValue
        {
            get { return mStringValue; }
        }
    }
}
