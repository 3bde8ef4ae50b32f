using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.CustomFileManager
{
    /// <summary>
    /// 触发类型
    /// </summary>
    [DataContract(Name = "TriggerType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TriggerTypeDto
    {
        /// <summary>
        /// 触发上翻页
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "OnOff")]
        OnOff,//当触发按钮(ff)对应的寄存器，由OFF变成ON时，触发事件被执行。  

        /// <summary>
        /// 触发下翻页
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "OffOn")]
        OffOn,//当触发按钮(ff)对应的寄存器，由ON变成OFF时，触发事件被执行。

        /// <summary>
        /// 触发上/下翻页
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "TwpWay")]
        TwoWay,//ON或OFF变为ON或OFF时，触发事件被执行。

    }
}
