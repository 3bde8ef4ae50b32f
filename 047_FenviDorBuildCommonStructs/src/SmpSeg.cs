/*
 * Lists the sampling definitions as SmpLog entries and names each one by its position counted from
 * one, so index 0 shows as 数据采样_1.
 */
using System.ComponentModel;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SmpSeg : ReferenceList<SmpLog>
    {
        protected override string GetFieldName(int index)
        {
            return $"数据采样_{(index + 1)}";
        }

        protected override string GetTypeName()
        {
            return "->SmpLog";
        }

        protected override SmpLog CreateObject()
        {
            return new SmpLog();
        }
    }
}
