/*
 * Supplies the type label and a fresh ListItmInf for each entry of the generic offset table.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    public partial class ListItmInfOffsTab : ObjectOffsetTab<ListItmInf>
    {
        protected override string GetTypeName()
        {
            return "->ListItmInf";
        }

        protected override ListItmInf CreateObject()
        {
            return new ListItmInf();
        }
    }
}
