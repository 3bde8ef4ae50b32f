/*
 * Converts window execute types between the model enum and its DTO: bit and word settings, macro
 * execution, page switching, cycle and variable. Each direction matches by member and returns the
 * same-named member of the other enum, so the two methods undo each other for these six members.
 * Any other value throws InvalidCastException carrying the type name and the value.
 */
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    public static class HMIWindowExecuteTypeExtension
    {
        public static HMIWindowExecuteTypeDto ToDto(this HMIWindowExecuteType hMIWindowExecuteType)
        {
            switch (hMIWindowExecuteType)
            {
                // BitSetting and WordSetting are distinct on both sides and are never merged.
                case HMIWindowExecuteType.BitSetting:
                    {
                        return HMIWindowExecuteTypeDto.BitSetting;
                    }

                case HMIWindowExecuteType.WordSetting:
                    {
                        return HMIWindowExecuteTypeDto.WordSetting;
                    }

                // The member name ExcuteMacro is matched as it stands on both enums.
                case HMIWindowExecuteType.ExcuteMacro:
                    {
                        return HMIWindowExecuteTypeDto.ExcuteMacro;
                    }

                case HMIWindowExecuteType.SwitchPage:
                    {
                        return HMIWindowExecuteTypeDto.SwitchPage;
                    }

                case HMIWindowExecuteType.Cycle:
                    {
                        return HMIWindowExecuteTypeDto.Cycle;
                    }

                case HMIWindowExecuteType.Variable:
                    {
                        return HMIWindowExecuteTypeDto.Variable;
                    }

                // An integer cast to the enum outside the six members lands here and stops the
                // conversion.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowExecuteType.GetType() + "." + hMIWindowExecuteType);
                    }
            }
        }

        /// <summary>
        /// Mirror of ToDto in the same case order; a DTO value outside the six members throws
        /// instead of defaulting.
        /// </summary>
        public static HMIWindowExecuteType FromDto(this HMIWindowExecuteTypeDto hMIWindowExecuteTypeDto)
        {
            switch (hMIWindowExecuteTypeDto)
            {
                case HMIWindowExecuteTypeDto.BitSetting:
                    {
                        return HMIWindowExecuteType.BitSetting;
                    }

                case HMIWindowExecuteTypeDto.WordSetting:
                    {
                        return HMIWindowExecuteType.WordSetting;
                    }

                case HMIWindowExecuteTypeDto.ExcuteMacro:
                    {
                        return HMIWindowExecuteType.ExcuteMacro;
                    }

                case HMIWindowExecuteTypeDto.SwitchPage:
                    {
                        return HMIWindowExecuteType.SwitchPage;
                    }

                case HMIWindowExecuteTypeDto.Cycle:
                    {
                        return HMIWindowExecuteType.Cycle;
                    }

                case HMIWindowExecuteTypeDto.Variable:
                    {
                        return HMIWindowExecuteType.Variable;
                    }

                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowExecuteTypeDto.GetType() + "." + hMIWindowExecuteTypeDto);
                    }
            }
        }
    }
}
