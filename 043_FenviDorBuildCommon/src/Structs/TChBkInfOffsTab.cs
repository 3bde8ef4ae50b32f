/*
 * Gives the TChBkInf offset table its type label, its entry names and a factory for new entries.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class TChBkInfOffsTab:ObjectOffsetTab<TChBkInf>
    {
        protected override string GetTypeName()
        {
            return @"->TChBkInf";
        }

        protected override string GetFieldName(int index)
        {
            // Names start at 1: index 0 gives 通道_1.
            return $"通道_{index+1}";
        }

        protected override TChBkInf CreateObject()
        {
            return new TChBkInf();
        }
    }
}
