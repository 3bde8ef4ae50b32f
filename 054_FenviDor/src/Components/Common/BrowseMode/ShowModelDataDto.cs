using System.Runtime.Serialization;

namespace FenviDor.Components.Common.BrowseMode
{
    /// <summary>
    /// 日期显示方式 属性面板
    /// </summary>
    [DataContract(Name = "ShowModelDataDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class ShowModelDataDto
    {
        /// <summary>
        /// 显示格式
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "DisplayFormat")]
        public int DisplayFormat { get; set; }

        /// <summary>
        ///点击修改单元格内容
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ClickEdit")]
        public bool ClickEdit { get; set; }

        /// <summary>
        ///选单元格焦点颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "CellFocusColor")]
        public string CellFocusColor { get; set; }


        /// <summary>
        ///当前聚焦字符颜色
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "CharacterFocusColor")]
        public string CharacterFocusColor { get; set; }

    }
}
