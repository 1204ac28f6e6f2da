/*
 * Size prefixes from None to Tera, numbered 0 to 4 in order.
 */
namespace Dalbetec.IO
{
    public enum SizePrefix
    {
        None,
        Kilo,
        Mega,
        Giga,
        Tera
    }
}
