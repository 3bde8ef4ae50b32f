/*
 * Library frame for macro entries: each ID gets a new MacPrm and a label such as 宏指令_5 for ID 5.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class MacPrmLibFrm : LibFrm<MacPrm>
    {
        protected override string GetTypeName()
        {
            return "->MacPrm";
        }

        protected override MacPrm CreateObject(uint id)
        {
            return new MacPrm();
        }

        protected override string GetDescription(uint id)
        {
            return "宏指令_" + id;
        }
    }
}
