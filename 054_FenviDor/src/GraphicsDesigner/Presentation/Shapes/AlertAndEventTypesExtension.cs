/*
 * Converts AlertAndEventTypes values to and from AlertAndEventTypesDto, with one switch for each
 * direction. The two switches list the same twenty-two members in the same order and match them by
 * name, so the numeric values of the two enums need not agree. A round trip keeps the value:
 * ConfirmTime goes to AlertAndEventTypesDto.ConfirmTime, and FromDto returns ConfirmTime. Any
 * value without a case throws InvalidCastException in either direction, so a member added to one
 * enum needs a case in both methods before it can be converted.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 报警与事件类型 扩展方法类
    /// </summary>
    public static class AlertAndEventTypesExtension
    {
        public static AlertAndEventTypesDto ToDto(this AlertAndEventTypes alertAndEventTypes)
        {
            // Every case returns at once and nothing falls through, so reordering the cases
            // changes no result.
            switch (alertAndEventTypes)
            {
                case AlertAndEventTypes.RowNo:
                    return AlertAndEventTypesDto.RowNo;
                case AlertAndEventTypes.EventIndex:
                    return AlertAndEventTypesDto.EventIndex;
                case AlertAndEventTypes.EventNo:
                    return AlertAndEventTypesDto.EventNo;
                case AlertAndEventTypes.EventGroup:
                    return AlertAndEventTypesDto.EventGroup;
                case AlertAndEventTypes.EventLevel:
                    return AlertAndEventTypesDto.EventLevel;
                // Date and time members come in separate pairs, such as EventOccurDate and
                // EventOccurTime. Each half needs its own case, and if one were missing, only that
                // half would throw.
                case AlertAndEventTypes.EventOccurDate:
                    return AlertAndEventTypesDto.EventOccurDate;
                case AlertAndEventTypes.EventOccurTime:
                    return AlertAndEventTypesDto.EventOccurTime;
                case AlertAndEventTypes.EventStatus:
                    return AlertAndEventTypesDto.EventStatus;
                case AlertAndEventTypes.EventOccurCount:
                    return AlertAndEventTypesDto.EventOccurCount;
                case AlertAndEventTypes.EventContent:
                    return AlertAndEventTypesDto.EventContent;
                case AlertAndEventTypes.TriggerStatus:
                    return AlertAndEventTypesDto.TriggerStatus;
                case AlertAndEventTypes.ConfirmStatus:
                    return AlertAndEventTypesDto.ConfirmStatus;
                case AlertAndEventTypes.RestoreDate:
                    return AlertAndEventTypesDto.RestoreDate;
                case AlertAndEventTypes.RestoreTime:
                    return AlertAndEventTypesDto.RestoreTime;
                case AlertAndEventTypes.ConfirmDate:
                    return AlertAndEventTypesDto.ConfirmDate;
                case AlertAndEventTypes.ConfirmTime:
                    return AlertAndEventTypesDto.ConfirmTime;
                // ContinuedTime and MultiColumnContinuedTime are distinct members and are mapped
                // separately; neither one stands in for the other.
                case AlertAndEventTypes.ContinuedTime:
                    return AlertAndEventTypesDto.ContinuedTime;
                case AlertAndEventTypes.ConfirmMethod:
                    return AlertAndEventTypesDto.ConfirmMethod;
                case AlertAndEventTypes.ConfirmationType:
                    return AlertAndEventTypesDto.ConfirmationType;
                case AlertAndEventTypes.MultiColumnContinuedTime:
                    return AlertAndEventTypesDto.MultiColumnContinuedTime;
                // TriggerValue and ResumeValue close the list. A member added to the enum after
                // them needs its own case here and in FromDto.
                case AlertAndEventTypes.TriggerValue:
                    return AlertAndEventTypesDto.TriggerValue;
                case AlertAndEventTypes.ResumeValue:
                    return AlertAndEventTypesDto.ResumeValue;
                default:
                    // The message is "unknown type:", the full enum type name, a dot and the
                    // value. For a number cast into the enum, the value prints as that number.
                    throw new System.InvalidCastException("unknown type:" + alertAndEventTypes.GetType() + "." +
                                                          alertAndEventTypes);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto with the same twenty-two cases. An AlertAndEventTypesDto value with no
        /// case, such as a number that matches no member, throws rather than becoming RowNo or any
        /// other default.
        /// </summary>
        public static AlertAndEventTypes FromDto(this AlertAndEventTypesDto alertAndEventTypesDto)
        {
            switch (alertAndEventTypesDto)
            {
                case AlertAndEventTypesDto.RowNo:
                    return AlertAndEventTypes.RowNo;
                case AlertAndEventTypesDto.EventIndex:
                    return AlertAndEventTypes.EventIndex;
                case AlertAndEventTypesDto.EventNo:
                    return AlertAndEventTypes.EventNo;
                case AlertAndEventTypesDto.EventGroup:
                    return AlertAndEventTypes.EventGroup;
                case AlertAndEventTypesDto.EventLevel:
                    return AlertAndEventTypes.EventLevel;
                case AlertAndEventTypesDto.EventOccurDate:
                    return AlertAndEventTypes.EventOccurDate;
                case AlertAndEventTypesDto.EventOccurTime:
                    return AlertAndEventTypes.EventOccurTime;
                case AlertAndEventTypesDto.EventStatus:
                    return AlertAndEventTypes.EventStatus;
                case AlertAndEventTypesDto.EventOccurCount:
                    return AlertAndEventTypes.EventOccurCount;
                case AlertAndEventTypesDto.EventContent:
                    return AlertAndEventTypes.EventContent;
                case AlertAndEventTypesDto.TriggerStatus:
                    return AlertAndEventTypes.TriggerStatus;
                case AlertAndEventTypesDto.ConfirmStatus:
                    return AlertAndEventTypes.ConfirmStatus;
                case AlertAndEventTypesDto.RestoreDate:
                    return AlertAndEventTypes.RestoreDate;
                case AlertAndEventTypesDto.RestoreTime:
                    return AlertAndEventTypes.RestoreTime;
                case AlertAndEventTypesDto.ConfirmDate:
                    return AlertAndEventTypes.ConfirmDate;
                case AlertAndEventTypesDto.ConfirmTime:
                    return AlertAndEventTypes.ConfirmTime;
                case AlertAndEventTypesDto.ContinuedTime:
                    return AlertAndEventTypes.ContinuedTime;
                case AlertAndEventTypesDto.ConfirmMethod:
                    return AlertAndEventTypes.ConfirmMethod;
                // ConfirmationType and ConfirmMethod are separate members, and each maps back only
                // to the member of the same name.
                case AlertAndEventTypesDto.ConfirmationType:
                    return AlertAndEventTypes.ConfirmationType;
                case AlertAndEventTypesDto.MultiColumnContinuedTime:
                    return AlertAndEventTypes.MultiColumnContinuedTime;
                case AlertAndEventTypesDto.TriggerValue:
                    return AlertAndEventTypes.TriggerValue;
                case AlertAndEventTypesDto.ResumeValue:
                    return AlertAndEventTypes.ResumeValue;
                default:
                    // This message names AlertAndEventTypesDto, so it shows whether the failure
                    // came from ToDto or from FromDto.
                    throw new System.InvalidCastException("unknown type:" + alertAndEventTypesDto.GetType() + "." +
                                                          alertAndEventTypesDto);
            } // switch
        }
    }
}
