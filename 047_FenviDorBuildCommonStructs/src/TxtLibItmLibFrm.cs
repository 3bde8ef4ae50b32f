/*
 * Specialises the generic library frame for text entries. Each id yields a new TxtLibItm, the type
 * name ->TxtLibItm and a description such as 文本_7 for id 7.
 */
namespace FenviDor.Build.Common.Structs
{
    internal class TxtLibItmLibFrm : LibFrm<TxtLibItm>
    {
        protected override string GetTypeName()
        {
            return "->TxtLibItm";
        }

        protected override TxtLibItm CreateObject(uint id)
        {
            return new TxtLibItm();
        }

        protected override string GetDescription(uint id)
        {
            return "文本_" + id;
        }
    }
}
