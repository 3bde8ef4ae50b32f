/*
 * Pairs a required SearchType with a display name. The constructor throws ArgumentNullException on
 * a null SearchType and accepts any name including null, and the private setters leave both values
 * unchanged after construction.
 */
using Torvoto.Annotations;
using System;
using System.Resources;
using System.Runtime.CompilerServices;

namespace FenviDor.Hmi.SearchAndReplace
{
    public class SearchTypePair
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SearchTypePair([NotNull] SearchType searchType, string name)
        {
            if (searchType == null) throw new ArgumentNullException("searchType");
            this.SearchType = searchType;
            this.Name = name;
        }

        public SearchType SearchType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        public string Name { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
    }
}
