/*
 * Runs a predicate over the range described by FindParemeters and collects matches in walk order,
 * stopping at the first match unless all are wanted. When an IAsyncOperation is given, it is
 * checked for cancellation and sent a progress report after each element that does not end the
 * search.
 */
using System.Collections.Generic;

namespace Dalbetec.Common.Collections
{
    public class Finder<TElement>
    {
        public IList<TElement> Find(FindParemeters<TElement> workParams,
                                    IAsyncOperation<FindProgressChanged<TElement>> asyncOperation)
        {
            IList<TElement> foundElements;

            switch (workParams.Operation)
            {
                default:
                case FindOperation.FindFirst:
                case FindOperation.FindLast:
                    foundElements = new List<TElement>(1);
                    break;
                case FindOperation.FindAll:
                    foundElements = new List<TElement>();
                    break;
            }

            int processedElementsCount = 0;

            using (IEnumerator<TElement> en = workParams.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    if (workParams.Predicate(en.Current))
                    {
                        foundElements.Add(en.Current);

                        // The matching element breaks out of the loop before it is counted or
                        // reported, so FindFirst and FindLast post no progress for it.
                        if (workParams.Operation != FindOperation.FindAll)
                        {
                            break;
                        }
                    }

                    processedElementsCount++;

                    if (asyncOperation != null)
                    {
                        if (asyncOperation.Cancelled)
                        {
                            // Cancellation returns null rather than the matches found so far.
                            return null;
                        }

                        // The percentage is the processed count over the range length, so 50 of
                        // 200 gives 25.
                        asyncOperation.PostProgressChanged(
                            new FindProgressChanged<TElement>(
                                en.Current, (processedElementsCount * 100) / workParams.Count
                            )
                        );
                    }
                }
            }

            return foundElements;
        }
    }
}
