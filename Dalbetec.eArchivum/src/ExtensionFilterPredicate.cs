/*
 * Turns a set of file extensions into a predicate over strings.
 */
using System;

namespace Dalbetec.eArchivum
{
    public delegate Predicate<string> ExtensionFilterPredicate(string[] extensions);
}
