/*
 * Plugs GLibItm into the LibFrm base by giving its type label, a factory and a description for
 * each id.
 */
namespace FenviDor.Build.Common.Structs
{
    class GLibItmLibFrm:LibFrm<GLibItm>
    {
        protected override string GetTypeName()
        {
            return "->GLibItm";
        }

        protected override GLibItm CreateObject(uint id)
        {
            return new GLibItm();
        }

        /// <summary>
        /// The id is appended as it is, so id 7 gives 图库_7; CreateObject ignores the id.
        /// </summary>
        protected override string GetDescription(uint id)
        {
            return "图库_" + id;
        }
    }
}
