/*
 * Wraps a TextSearchResult as an ISearchResult by copying its Location into NewLocation and its
 * Text into Content. All other properties keep their defaults, because only the constructor sets
 * values and the setters are private.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Locating;

namespace FenviDor.Pads.SearchAndReplace
{
    internal class TextSearchResultImpl : ISearchResult
    {
        public int Index { get; private set; }

        public string Location { get; private set; }

        public object TargetForLocating { get; private set; }

        public object OwnerForLocating { get; private set; }

        public string PropertyNameForLocating { get; private set; }

        public Locating.Location NewLocation { get; private set; }

        public String Content { get; private set; }

        public TextSearchResultImpl([NotNull]TextSearchResult textSearchResult)
        {
            if (textSearchResult == null) throw new ArgumentNullException("textSearchResult");
            
            NewLocation = textSearchResult.Location;
            Content = textSearchResult.Text;
        }
    }
}
