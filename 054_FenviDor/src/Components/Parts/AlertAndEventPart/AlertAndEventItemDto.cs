using System.Runtime.Serialization;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    /// <summary>
    /// 报警和提示物理组件的设置详细信息
    /// Detail info about AlertAndEvent ARectPart.
    /// </summary>
    [DataContract(Name = "AlertAndEventItem", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventItemDto
    {
        /// <summary>
        /// 可见状态
        /// Visibility.
        /// </summary>
		[DataMember(Name = "IsVisible", EmitDefaultValue = false)]
        public bool IsVisible
        {
            // With EmitDefaultValue false, a false value is left out of the saved data and reads
            // back as false, so only true is ever written.
            get;
            set;
        }

        /// <summary>
        /// 能否切换可见状态
        /// Change Visibility type.
        /// </summary>
		[DataMember(Name = "CanUserChangeVisibility", EmitDefaultValue = false)]
        public bool CanUserChangeVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// 标题柠条文本ID
        /// Id of text.
        /// </summary>
        [DataMember(Name = "TitleDescriptionId", EmitDefaultValue = false)]
        public System.Guid TitleDescriptionId
        {
            // An empty Guid is not written at all, so a missing id and an empty id load the same
            // way.
            get;
            set;
        }

        /// <summary>
        /// 报警和提示类型
        /// AlertAndEvent type.
        /// </summary>
        [DataMember(Name = "AlertAndEventType", EmitDefaultValue = false)]
        public AlertAndEventTypesDto AlertAndEventType
        {
            get;
            set;
        }

        /// <summary>
        /// 用户标签属性
        /// UserLabel
        /// </summary>
        [DataMember(Name = "UseLabel", EmitDefaultValue = false)]
        public bool UseLabel
        {
            get;
            set;
        }

        /// <summary>
        /// 标题柠条文本
        /// Text.
        /// </summary>
        [DataMember(Name = "TitleDescription", EmitDefaultValue = false)]
        public System.Collections.Generic.Dictionary<int, string> TitleDescription
        {
            // Keyed by an int language number, as DisplayLanguage is, with one title text per
            // language; a null dictionary is simply omitted.
            get;
            set;
        }


		#region Version10 extension

		/// <summary>
		/// 版本号
		/// あ Version information 
		/// </summary>
		[DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
		public int Version
		{
			// Order 1 places this member after all members with no Order when written; a zero
			// version is not written and loads as zero.
			get;
			set;
		}
		#endregion

    }
}
