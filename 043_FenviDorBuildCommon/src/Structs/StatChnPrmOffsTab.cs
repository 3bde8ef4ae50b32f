/*
 * Plugs StatChnPrm into the generic offset table by supplying its type label and a fresh instance
 * for each entry.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class StatChnPrmOffsTab : ObjectOffsetTab<StatChnPrm>
    {
        protected override string GetTypeName()
        {
            return "->StatChnPrm";
        }

        protected override StatChnPrm CreateObject()
        {
            return new StatChnPrm();
        }
    }
}
