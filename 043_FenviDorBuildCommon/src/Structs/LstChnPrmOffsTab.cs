/*
 * Binds the generic offset table to LstChnPrm by giving its type label and creating a new entry
 * object for each slot.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class LstChnPrmOffsTab : ObjectOffsetTab<LstChnPrm>
    {
        protected override string GetTypeName()
        {
            return "->LstChnPrm";
        }

        protected override LstChnPrm CreateObject()
        {
            return new LstChnPrm();
        }

    }
}
