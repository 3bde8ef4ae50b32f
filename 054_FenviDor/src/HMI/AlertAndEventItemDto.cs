/*
 * Describes one alert or event item. It holds its number, group and urgency, and how its text is
 * chosen: from the text library, from label texts or from a string table entry. It also holds
 * buzzer and sound options, three actions run before, after and on restore, the trigger
 * conditions, and display options. Members with Order 1 to 6 are written after all unordered ones,
 * in Order and then name order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Text;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
    /// <summary>
    /// SN and GroupSerialId are omitted when 0, so a reader cannot tell an unset value from an
    /// explicit 0.
    /// </summary>
    [DataContract(Name = "AlertAndEventItem", Namespace = DataContractConstants.Namespace)]
    public class AlertAndEventItemDto
    {

        [DataMember(Name = "SN", EmitDefaultValue = false)]
        public int SN { get; set; }


        [DataMember(Name = "GroupSerialId", EmitDefaultValue = false)]
        public int GroupSerialId { get; set; }


        [DataMember(Name = "UrgencyLevelType", EmitDefaultValue = false)]
        public UrgencyLevelTypeDto UrgencyLevelType { get; set; }


        [DataMember(Name = "IsUseTextLib", EmitDefaultValue = false)]
        public bool IsUseTextLib { get; set; }


        [DataMember(Name = "UsingType", EmitDefaultValue = false)]
        public TextUsingTypeDto UsingType { get; set; }


        [DataMember(Name = "TextItemID", EmitDefaultValue = false)]
        public Guid TextItemID { get; set; }

        [DataMember(Name = "TextItemStatusID", EmitDefaultValue = false)]
        public int TextItemStatusID { get; set; }

        [DataMember(Name = "LableTextCollection", EmitDefaultValue = false)]
        public List<LableTextInfoDto> LableTextCollection { get; set; }


        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }

        [DataMember(Name = "IsBuzzer", EmitDefaultValue = false)]
        public bool IsBuzzer { get; set; }


        [DataMember(Name = "Duration", EmitDefaultValue = false)]
        public int Duration { get; set; }


        [DataMember(Name = "IsSustain", EmitDefaultValue = false)]
        public bool IsSustain { get; set; }


        [DataMember(Name = "IsSong", EmitDefaultValue = false)]
        public bool IsSong { get; set; }


        [DataMember(Name = "AudioFileId", EmitDefaultValue = false)]
        public Guid AudioFileId { get; set; }


        [DataMember(Name = "SongPath", EmitDefaultValue = false)]
        public string SongPath { get; set; }


        /// <summary>
        /// BeforeAction, AfterAction and RestoreAction are three separate AlertAndEventActionDto
        /// objects. Any of them may be null, and a null action is omitted from the written data.
        /// </summary>
        [DataMember(Name = "BeforeAction", EmitDefaultValue = false)]
        public AlertAndEventActionDto BeforeAction { get; set; }


        [DataMember(Name = "AfterAction", EmitDefaultValue = false)]
        public AlertAndEventActionDto AfterAction { get; set; }


        [DataMember(Name = "RestoreAction", EmitDefaultValue = false)]
        public AlertAndEventActionDto RestoreAction { get; set; }


        /// <summary>
        /// The trigger conditions reuse the GraphicsVisibilityConditionInfoDto contract, so their
        /// stored shape follows that type.
        /// </summary>
        [DataMember(Name = "TriggerConditionCollection", EmitDefaultValue = false)]
        public List<GraphicsVisibilityConditionInfoDto> TriggerConditionCollection { get; set; }


        [DataMember(Name = "BackgroundColor", EmitDefaultValue = false, Order = 1)]
        public string BackgroundColor { get; set; }

        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }


        /// <summary>
        /// UseBackground, UseValueReg, IsLoop and IsLanguageIndependent each sit in their own Order
        /// group, 2 through 5. Their written sequence follows these numbers rather than their
        /// names.
        /// </summary>
        [DataMember(Name = "UseBackground", EmitDefaultValue = false, Order = 2)]
        public bool UseBackground { get; set; }


        [DataMember(Name = "UseValueReg", EmitDefaultValue = false, Order = 3)]
        public bool UseValueReg { get; set; }


        [DataMember(Name = "IsLoop", EmitDefaultValue = false, Order = 4)]
        public bool IsLoop { get; set; }

        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false, Order = 5)]
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 报警/事件Id
        /// </summary>
        [DataMember(Name = "Id", EmitDefaultValue = false, Order = 6)]
        public Guid Id { get; set; }

        /// <summary>
        /// 字符串表名称 
        /// </summary>
        [DataMember(Name = "SelectedStringTableName", EmitDefaultValue = false)]
        public string SelectedStringTableName { get; set; }

        /// <summary>
        /// 字符串ID类型
        /// </summary>
        [DataMember(Name = "StringIdType", EmitDefaultValue = false)]
        public VariableTypeDto StringIdType { get; set; }

        /// <summary>
        /// 字符串ID
        /// </summary>
        [DataMember(Name = "SelectedStringId", EmitDefaultValue = false)]
        public int SelectedStringId { get; set; }

        /// <summary>
        /// 字符串ID地址
        /// </summary>
        [DataMember(Name = "SelectedStringIdAddress", EmitDefaultValue = false)]
        public AddressInfoDto SelectedStringIdAddress { get; set; }

        /// <summary>
        /// 所选表名
        /// </summary>
        [DataMember(Name = "SelectedTableName", EmitDefaultValue = false)]
        public string SelectedTableName { get; set; }

        /// <summary>
        /// Id has Order 6, but the string table members above and BitOffset, IsNegativeLogic and
        /// StateConditionTypeDto have no Order. Although declared last, they are written in the
        /// first group with the other unordered members, sorted by name.
        /// </summary>
        [DataMember(Name = "BitOffset", EmitDefaultValue = false)]
        public int BitOffset { get; set; }

        [DataMember(Name = "IsNegativeLogic", EmitDefaultValue = false)]
        public bool IsNegativeLogic { get; set; }

        /// <summary>
        /// The property shares its type's name, and C# resolves StateConditionTypeDto.Range in the
        /// initializer to the enum member. A new instance starts at Range. DefaultValue only
        /// records that value as metadata. Because EmitDefaultValue is false, whichever enum member
        /// has the value 0 is omitted on write.
        /// </summary>
        [DefaultValue(StateConditionTypeDto.Range)]
        [DataMember(Name = "StateConditionTypeDto", EmitDefaultValue = false)]
        public StateConditionTypeDto StateConditionTypeDto { get; set; } = StateConditionTypeDto.Range;
    }
}
