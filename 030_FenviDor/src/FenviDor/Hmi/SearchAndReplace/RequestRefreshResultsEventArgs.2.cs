/*
 * Carries a sequence of search results as event data; the constructor rejects null and stores the
 * reference it is given, so NewResults is never null.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Torvoto.Annotations;

#endregion

namespace FenviDor.Hmi.SearchAndReplace
{
    public class RequestRefreshResultsEventArgs : EventArgs
    {
        #region Fields

        [NotNull]
        private readonly IEnumerable<SearchResult> newResults;

        [NotNull]
        public IEnumerable<SearchResult> NewResults
        {
            get { return newResults; }
        }
                
        #endregion

        #region Constructors and Destructors

        public RequestRefreshResultsEventArgs([NotNull] IEnumerable<SearchResult> newResults)
        {
            if (newResults == null)
            {
                // Refusing null here lets handlers enumerate NewResults without checking it first.
                throw new ArgumentNullException("newResults");
            }

            this.newResults = newResults;
        }
        #endregion
    }
}
