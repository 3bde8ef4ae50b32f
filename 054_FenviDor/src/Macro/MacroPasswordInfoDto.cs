using System;
using System.Runtime.Serialization;

namespace FenviDor.Macro
{
    /// <summary>
    /// 宏编辑密码设置确信息
    /// </summary>
    [DataContract(Name = "MacroPasswordInfoDto", Namespace = DataContractConstants.Namespace), Serializable]
    public class MacroPasswordInfoDto
    {
        /// <summary>
        /// 宏编辑密码
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// 是否使用宏编辑密码
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "IsUse")]
        public bool IsUse { get; set; }

        /// <summary>
        /// 此版本号判断代码区数据结构版本使用场景；
        /// 说明：
        ///     文件数据结构升级而带来的相关数据结构的变化,
        ///     此版本号只要出现改变，所有的旧版本的文件（数据）不能被之后的创建旧版本文件的该软件版本打开使用;
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }
    }
}
