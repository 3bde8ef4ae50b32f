/*
 * Specializes the object offset table for StructBase, reporting the type name "->StructBase" and
 * creating plain StructBase entries.
 */
namespace FenviDor.Build.Common.Structs
{
    internal class TCmpOffsTab:ObjectOffsetTab<StructBase>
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
