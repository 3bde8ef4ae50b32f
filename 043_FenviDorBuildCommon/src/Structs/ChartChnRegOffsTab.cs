/*
 * Specializes the generic offset table for ChartChnReg entries, giving the display type name and
 * an entry factory.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class ChartChnRegOffsTab : ObjectOffsetTab<ChartChnReg>
    {
        protected override string GetTypeName()
        {
            return "->ChartChnReg";
        }

        protected override ChartChnReg CreateObject()
        {
            return new ChartChnReg();
        }
	}
}
