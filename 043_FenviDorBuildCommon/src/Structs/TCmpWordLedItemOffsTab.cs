/*
 * Binds WordLedItm to the generic offset table, giving each entry its type label and a new
 * instance.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpWordLedItemOffsTab : ObjectOffsetTab<WordLedItm>
    {
        protected override string GetTypeName()
        {
            return "->WordLedItm";
        }

        protected override WordLedItm CreateObject()
        {
            return new WordLedItm();
        }
    }
}
