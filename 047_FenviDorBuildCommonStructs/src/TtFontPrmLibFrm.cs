/*
 * Specialises the generic library frame for vector font entries. Each id yields a new TtFontPrm,
 * the type name ->TtFontPrm and a description such as 矢量字体_5 for id 5.
 */
namespace FenviDor.Build.Common.Structs
{
    internal class TtFontPrmLibFrm : LibFrm<TtFontPrm>
    {
        protected override string GetTypeName()
        {
            return "->TtFontPrm";
        }

        protected override TtFontPrm CreateObject(uint id)
        {
            return new TtFontPrm();
        }

        protected override string GetDescription(uint id)
        {
            return "矢量字体_" + id;
        }
    }
}
