/*
 * An offset table of StateItm entries. It supplies the type label and creates a new StateItm for
 * each entry the base class reads.
 */
using System.ComponentModel;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class StateItmOffsTab : ObjectOffsetTab<StateItm>
    {
        protected override string GetTypeName()
        {
            return "->StateItm";
        }

        protected override StateItm CreateObject()
        {
            return new StateItm();
        }
    }
}
