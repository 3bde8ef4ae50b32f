/*
 * Library of picture entries: it creates a PicPrm for each id and labels it "图片_" plus the id, so
 * id 3 gives "图片_3".
 */
namespace FenviDor.Build.Common.Structs
{
    partial class PicPrmLibFrm : LibFrm<PicPrm>
    {
        protected override string GetTypeName()
        {
            return "->PicPrm";
        }

        protected override PicPrm CreateObject(uint id)
        {
            return new PicPrm();
        }

        protected override string GetDescription(uint id)
        {
            return "图片_" + id;
        }
    }
}
