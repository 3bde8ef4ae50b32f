/*
 * Specializes the generic LibFrm list for components. ComponentFactory turns each entry id into a
 * StructBase and a display name, and the list is labelled with the type name "->StructBase".
 */
using System;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// TCmpLibFrm
    /// </summary>
    /// <remarks>与StructBaseFrm匹配</remarks>
    public partial class TCmpLibFrm : LibFrm<StructBase>
    {
        protected override string GetTypeName()
        {
            return "->StructBase";
        }

        protected override StructBase CreateObject(uint id)
        {
            return ComponentFactory.CreateComponent(id);
        }

        protected override string GetDescription(uint id)
        {
            return ComponentFactory.GetComponentName(id);
        }
    }
}
