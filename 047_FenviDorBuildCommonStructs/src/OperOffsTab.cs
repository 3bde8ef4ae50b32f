/*
 * Offset table of Oper entries; it supplies only a type label and a factory, so that
 * ObjectOffsetTab can build each entry.
 */
namespace FenviDor.Build.Common.Structs
{
    internal class OperOffsTab : ObjectOffsetTab<Oper>
    {
        protected override string GetTypeName()
        {
            return "->Oper";
        }

        protected override Oper CreateObject()
        {
            return new Oper();
        }
    }
}
