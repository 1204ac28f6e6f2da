/*
 * Internal enum of lower-case verb names, numbered from 0, ending with none.
 */
namespace Dalbetec.Common.OperatingSystem.Win32
{
    enum Verb
    {
        open,
        opennew,
        edit,
        print,
        printto,
        explore,
        properties,
        none
    }
}
