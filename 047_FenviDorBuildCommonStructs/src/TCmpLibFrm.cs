/*
 * Plugs component creation into the generic library form: each id is turned into an object and a
 * display name through ComponentFactory, and every entry is typed as StructBase.
 */
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 基本库窗体
    /// </summary>
    internal class TCmpLibFrm : LibFrm<StructBase>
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
