/*
 * Specializes the generic offset table for ChartChnPrm, supplying its display type name and a
 * factory for each entry.
 */
using System;
namespace FenviDor.Build.Common.Structs
{
// 标记点参数类数目表
    public partial class ChartChnPrmOffsTab : ObjectOffsetTab<ChartChnPrm>
    {
        protected override string GetTypeName()
        {
            return "->ChartChnPrm";
        }

        protected override ChartChnPrm CreateObject()
        {
            return new ChartChnPrm();
        }
	}
}
