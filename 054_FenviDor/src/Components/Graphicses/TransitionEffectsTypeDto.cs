using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 过渡效果类型
    /// </summary>
    [DataContract(Name = "TransitionEffectsType", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum TransitionEffectsTypeDto
    {

        /// <summary>
        /// 淡入加淡出
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "FadeInAndOut")]
        FadeInAndOut ,

    }
}
