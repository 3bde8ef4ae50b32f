/*
 * A plain pair of string values, Source and Statement, with no behaviour of its own.
 */
using System;

namespace FenviDor.Components.Parts.SlidingPart
{
    public class SlidingStyleInfo
    {
        public String Source { get; set; }
        public String Statement { get; set; }
    }
}
