/*
 * Converts window action triggers between the model enum and its DTO, with one switch per
 * direction. Each case returns the member of the same name on the other side, so the numeric
 * values of the two enums need not match. Both methods end in a default case that throws
 * InvalidCastException with the enum type and the value in its message.
 */
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// Maps the window action triggers (open, close, slides, popup max/min, click down/up) to and from the stored
    /// form.
    /// </summary>
    public static class HMIWindowActionTypeExtension
    {
        /// <summary>
        /// All ten members are listed explicitly. A member added to the enum without a case here
        /// throws InvalidCastException on save.
        /// </summary>
        public static HMIWindowActionTypeDto ToDto(this HMIWindowActionType hMIWindowActionType)
        {
            switch (hMIWindowActionType)
            {
                case HMIWindowActionType.WindowInit:
                    {
                        return HMIWindowActionTypeDto.WindowInit;
                    }

                case HMIWindowActionType.WindowQuit:
                    {
                        return HMIWindowActionTypeDto.WindowQuit;
                    }

                // The four slide directions are separate members and keep their direction across
                // the mapping; SlideLeft never becomes SlideRight.
                case HMIWindowActionType.SlideLeft:
                    {
                        return HMIWindowActionTypeDto.SlideLeft;
                    }

                case HMIWindowActionType.SlideRight:
                    {
                        return HMIWindowActionTypeDto.SlideRight;
                    }

                case HMIWindowActionType.SlideUp:
                    {
                        return HMIWindowActionTypeDto.SlideUp;
                    }

                case HMIWindowActionType.SlideDown:
                    {
                        return HMIWindowActionTypeDto.SlideDown;
                    }

                // Popup maximize and minimize stay distinct members, so one is never stored as the
                // other.
                case HMIWindowActionType.PopupWindowMax:
                    {
                        return HMIWindowActionTypeDto.PopupWindowMax;
                    }

                case HMIWindowActionType.PopupWindowMin:
                    {
                        return HMIWindowActionTypeDto.PopupWindowMin;
                    }

                // ClickDown and ClickUp stay separate, so a press and a release remain different
                // triggers.
                case HMIWindowActionType.ClickDown:
                    {
                        return HMIWindowActionTypeDto.ClickDown;
                    }

                case HMIWindowActionType.ClickUp:
                    {
                        return HMIWindowActionTypeDto.ClickUp;
                    }

                // An undefined value, such as an integer cast to HMIWindowActionType, produces a
                // message made of the text unknown type, the full type name, a dot and the number.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowActionType.GetType() + "." + hMIWindowActionType);
                    }
            }
        }

        /// <summary>
        /// Inverse of ToDto with the same ten cases. Unknown stored values throw on load instead
        /// of being dropped.
        /// </summary>
        public static HMIWindowActionType FromDto(this HMIWindowActionTypeDto hMIWindowActionTypeDto)
        {
            // The case order matches ToDto; the order does not affect results because each case
            // returns at once.
            switch (hMIWindowActionTypeDto)
            {
                case HMIWindowActionTypeDto.WindowInit:
                    {
                        return HMIWindowActionType.WindowInit;
                    }

                case HMIWindowActionTypeDto.WindowQuit:
                    {
                        return HMIWindowActionType.WindowQuit;
                    }

                case HMIWindowActionTypeDto.SlideLeft:
                    {
                        return HMIWindowActionType.SlideLeft;
                    }

                case HMIWindowActionTypeDto.SlideRight:
                    {
                        return HMIWindowActionType.SlideRight;
                    }

                case HMIWindowActionTypeDto.SlideUp:
                    {
                        return HMIWindowActionType.SlideUp;
                    }

                case HMIWindowActionTypeDto.SlideDown:
                    {
                        return HMIWindowActionType.SlideDown;
                    }

                case HMIWindowActionTypeDto.PopupWindowMax:
                    {
                        return HMIWindowActionType.PopupWindowMax;
                    }

                case HMIWindowActionTypeDto.PopupWindowMin:
                    {
                        return HMIWindowActionType.PopupWindowMin;
                    }

                // Press and release map back individually, so a ClickUp trigger never turns into
                // ClickDown.
                case HMIWindowActionTypeDto.ClickDown:
                    {
                        return HMIWindowActionType.ClickDown;
                    }

                case HMIWindowActionTypeDto.ClickUp:
                    {
                        return HMIWindowActionType.ClickUp;
                    }

                // The message includes the DTO type name, which shows which side of the mapping
                // received the bad value.
                default:
                    {
                        throw new System.InvalidCastException("unknown type:" + hMIWindowActionTypeDto.GetType() + "." + hMIWindowActionTypeDto);
                    }
            }
        }
    }
}
