/*
 * Column kinds for an alert and event display, serialized by EnumMember string; the members carry
 * explicit integer values, which matter wherever the enum is cast to or from int but not in the
 * data contract.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    [DataContract(Name = "AlertAndEventTypes", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public enum AlertAndEventTypesDto
    {
        /// <summary>
        /// EventIndex has no initializer and so is 0, well apart from the block starting at 99.
        /// </summary>
        [EnumMember(Value = "EventIndex")] EventIndex,
        /// <summary>
        /// From RowNo the values run consecutively: RowNo is 99, EventNo 100, up to
        /// MultiColumnContinuedTime at 117.
        /// </summary>
        [EnumMember(Value = "RowNo")] RowNo = 99,
        [EnumMember(Value = "EventNo")] EventNo = 100,
        [EnumMember(Value = "EventGroup")] EventGroup = 101,
        [EnumMember(Value = "EventLevel")] EventLevel = 102,
        [EnumMember(Value = "EventOccurDate")] EventOccurDate = 103,
        [EnumMember(Value = "EventOccurTime")] EventOccurTime = 104,
        [EnumMember(Value = "EventStatus")] EventStatus = 105,
        [EnumMember(Value = "EventOccurCount")] EventOccurCount = 106,
        [EnumMember(Value = "EventContent")] EventContent = 107,
        [EnumMember(Value = "TriggerStatus")] TriggerStatus = 108,
        [EnumMember(Value = "ConfirmStatus")] ConfirmStatus = 109,
        [EnumMember(Value = "RestoreDate")] RestoreDate = 110,
        [EnumMember(Value = "RestoreTime")] RestoreTime = 111,
        [EnumMember(Value = "ConfirmDate")] ConfirmDate = 112,
        [EnumMember(Value = "ConfirmTime")] ConfirmTime = 113,
        [EnumMember(Value = "ContinuedTime")] ContinuedTime = 114,
        [EnumMember(Value = "ConfirmMethod")] ConfirmMethod = 115,
        [EnumMember(Value = "ConfirmationType")] ConfirmationType = 116,
        [EnumMember(Value = "MultiColumnContinuedTime")] MultiColumnContinuedTime = 117,
        /// <summary>
        /// TriggerValue and ResumeValue have no explicit value and follow the previous member,
        /// giving 118 and 119; inserting a member before them would shift both.
        /// </summary>
        [EnumMember(Value = "TriggerValue")] TriggerValue,
        [EnumMember(Value = "ResumeValue")] ResumeValue
    }
}
