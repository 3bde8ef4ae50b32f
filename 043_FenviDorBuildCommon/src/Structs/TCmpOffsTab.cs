/*
 * Adapts ObjectOffsetTab to StructBase, supplying the "->StructBase" type label and a factory that
 * creates plain StructBase instances.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 描述对应TCmpOffsTab 结构
    /// </summary>
    public partial class TCmpOffsTab : ObjectOffsetTab< StructBase >
    {
        protected override string GetTypeName()
        {
            return "->StructBase";
        }

        protected override StructBase CreateObject()
        {
            return new StructBase();
        }
    }
}
