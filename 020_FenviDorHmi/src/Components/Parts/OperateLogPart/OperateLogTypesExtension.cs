/*
 * Converts OperateLogTypes to OperateLogTypesDto and back for twenty-four members, All among them.
 * Each case pairs a member with the same-named member of the other enum, so the mapping holds even
 * if the two enums assign different numbers. Both switches list the same twenty-four names, which
 * makes FromDto the exact inverse of ToDto for those members. Any other value throws
 * InvalidCastException in either direction.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class OperateLogTypesExtension
    {
        /// <summary>
        /// Matches by member name rather than by casting the underlying integer, so reordering or
        /// renumbering either enum cannot silently change which DTO member is returned.
        /// </summary>
        public static OperateLogTypesDto ToDto(this OperateLogTypes operateLogTypes)
        {
            // C# rejects two case labels with the same constant, so this switch also requires
            // every listed OperateLogTypes member to have a distinct value. A member added as an
            // alias of an existing value cannot get its own case.
            switch (operateLogTypes)
            {
                case OperateLogTypes.SequenceId:
                    return OperateLogTypesDto.SequenceId;

                case OperateLogTypes.Date:
                    return OperateLogTypesDto.Date;

                case OperateLogTypes.Time:
                    return OperateLogTypesDto.Time;

                case OperateLogTypes.UserName:
                    return OperateLogTypesDto.UserName;

                case OperateLogTypes.OperLog:
                    return OperateLogTypesDto.OperLog;

                case OperateLogTypes.RowNo:
                    return OperateLogTypesDto.RowNo;

                case OperateLogTypes.WindowNo:
                    return OperateLogTypesDto.WindowNo;

                case OperateLogTypes.Action:
                    return OperateLogTypesDto.Action;

                case OperateLogTypes.Information:
                    return OperateLogTypesDto.Information;

                case OperateLogTypes.ControlName:
                    return OperateLogTypesDto.ControlName;

                case OperateLogTypes.Address:
                    return OperateLogTypesDto.Address;

                case OperateLogTypes.WindowName:
                    return OperateLogTypesDto.WindowName;
                case OperateLogTypes.User:
                    return OperateLogTypesDto.User;
                // All gets no special handling. It maps to DTO All exactly as a single member
                // would, and the switch does not expand it into the other members.
                case OperateLogTypes.All:
                    return OperateLogTypesDto.All;
                case OperateLogTypes.Device:
                    return OperateLogTypesDto.Device;
                case OperateLogTypes.RecipeSet:
                    return OperateLogTypesDto.RecipeSet;
                case OperateLogTypes.ParamSet:
                    return OperateLogTypesDto.ParamSet;
                case OperateLogTypes.FileLink:
                    return OperateLogTypesDto.FileLink;
                case OperateLogTypes.Sample:
                    return OperateLogTypesDto.Sample;
                case OperateLogTypes.Alarm:
                    return OperateLogTypesDto.Alarm;
                case OperateLogTypes.AlarmShield:
                    return OperateLogTypesDto.AlarmShield;
                case OperateLogTypes.FileSave:
                    return OperateLogTypesDto.FileSave;
                case OperateLogTypes.AlarmWarning:
                    return OperateLogTypesDto.AlarmWarning;
                case OperateLogTypes.AlarmAffect:
                    return OperateLogTypesDto.AlarmAffect;

                // Reached by any value equal to none of the twenty-four constants above. Throwing
                // keeps an unmapped value from passing silently into the DTO, and the message text
                // carries the type and the value.
                default:
                    throw new InvalidCastException("unknown type:" + operateLogTypes.GetType()
                        + "." + operateLogTypes);
            }
        }

        /// <summary>
        /// Inverse of ToDto, case for case. Adding a member to either enum needs a matching case
        /// here and in ToDto so that the round trip stays exact.
        /// </summary>
        public static OperateLogTypes FromDto(this OperateLogTypesDto operateLogTypesDto)
        {
            // As in ToDto, a DTO value's number plays no part beyond selecting its case; the
            // returned member is chosen by name.
            switch (operateLogTypesDto)
            {
                case OperateLogTypesDto.SequenceId:
                    return OperateLogTypes.SequenceId;

                case OperateLogTypesDto.Date:
                    return OperateLogTypes.Date;

                case OperateLogTypesDto.Time:
                    return OperateLogTypes.Time;

                case OperateLogTypesDto.UserName:
                    return OperateLogTypes.UserName;

                case OperateLogTypesDto.OperLog:
                    return OperateLogTypes.OperLog;

                case OperateLogTypesDto.RowNo:
                    return OperateLogTypes.RowNo;

                case OperateLogTypesDto.WindowNo:
                    return OperateLogTypes.WindowNo;

                case OperateLogTypesDto.Action:
                    return OperateLogTypes.Action;

                case OperateLogTypesDto.Information:
                    return OperateLogTypes.Information;

                case OperateLogTypesDto.ControlName:
                    return OperateLogTypes.ControlName;

                case OperateLogTypesDto.Address:
                    return OperateLogTypes.Address;

                case OperateLogTypesDto.WindowName:
                    return OperateLogTypes.WindowName;
                case OperateLogTypesDto.User:
                    return OperateLogTypes.User;
                // DTO All returns OperateLogTypes.All as a single value, matching the ToDto
                // direction.
                case OperateLogTypesDto.All:
                    return OperateLogTypes.All;
                case OperateLogTypesDto.Device:
                    return OperateLogTypes.Device;
                case OperateLogTypesDto.RecipeSet:
                    return OperateLogTypes.RecipeSet;
                case OperateLogTypesDto.ParamSet:
                    return OperateLogTypes.ParamSet;
                case OperateLogTypesDto.FileLink:
                    return OperateLogTypes.FileLink;
                case OperateLogTypesDto.Sample:
                    return OperateLogTypes.Sample;
                case OperateLogTypesDto.Alarm:
                    return OperateLogTypes.Alarm;
                case OperateLogTypesDto.AlarmShield:
                    return OperateLogTypes.AlarmShield;
                case OperateLogTypesDto.FileSave:
                    return OperateLogTypes.FileSave;
                case OperateLogTypesDto.AlarmWarning:
                    return OperateLogTypes.AlarmWarning;
                case OperateLogTypesDto.AlarmAffect:
                    return OperateLogTypes.AlarmAffect;

                default:
                    // A DTO value outside the listed constants, for example an integer cast to
                    // OperateLogTypesDto, throws InvalidCastException instead of being mapped to a
                    // default type.
                    throw new InvalidCastException("unknown type:" + operateLogTypesDto.GetType()
                        + "." + operateLogTypesDto);
            }
        }
    }
}
