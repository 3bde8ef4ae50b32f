using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 选中框设置 数据传输对象
    /// </summary>
    [DataContract(Name = "SelectionBoxSetting", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class SelectionBoxSettingDto
    {
        #region 属性

        /// <summary>
        /// 是否使用选中框
        /// </summary>
        [DataMember(Name = "IsUsedSelectionBox", EmitDefaultValue = false)]
        public bool IsUsedSelectionBox { get; set; }


        /// <summary>
        /// 选中框类型 Dto
        /// </summary>
        [DataMember(Name = "SelectionBoxType", EmitDefaultValue = false)]
        public SelectionBoxTypeDto SelectionBoxType { get; set; }


        /// <summary>
        /// 排列方向类型 Dto
        /// </summary>
        [DataMember(Name = "ArrangeDirectionType", EmitDefaultValue = false)]
        public ArrangeDirectionTypeDto ArrangeDirectionType { get; set; }


        /// <summary>
        /// 行数
        /// </summary>
        [DataMember(Name = "LinesNum", EmitDefaultValue = false)]
        public int LinesNum { get; set; }


        /// <summary>
        /// 行间隔
        /// </summary>
        [DataMember(Name = "LineSpace", EmitDefaultValue = false)]
        public int LineSpace { get; set; }


        #endregion
    }
}
