using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 控制设置属性 NumericChar
    /// 实现NumericChar的控制设置属性
    /// </summary>
    [DataContract(Name = Consts.FSSchema.NumericCharControlSettingPropertyInfo, Namespace = DataContractConstants.Namespace)]
    public class NumericCharControlSettingPropertyInfoDto
    {
    }
}
