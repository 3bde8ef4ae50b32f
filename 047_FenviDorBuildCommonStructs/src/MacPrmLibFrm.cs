/*
 * Adapts the generic library frame to macros with a type label, a factory that ignores the ID, and
 * descriptions such as 宏指令_3 for ID 3.
 */
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class MacPrmLibFrm : LibFrm<MacPrm> 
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
