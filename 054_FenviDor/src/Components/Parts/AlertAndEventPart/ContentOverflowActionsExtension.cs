/*
 * Converts overflow-action values between the presentation enum and its serialized Dto
 * counterpart, in both directions, pairing Cutoff with Cutoff and Scroll with Scroll by name.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;

using System;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    public static class ContentOverflowActionsExtension
    {
        public static ContentOverflowActionsDto ToDto(this ContentOverflowActions contentOverflowActions)
        {
            switch (contentOverflowActions)
            {
                case ContentOverflowActions.Cutoff:
                    return ContentOverflowActionsDto.Cutoff;
                case ContentOverflowActions.Scroll:
                    return ContentOverflowActionsDto.Scroll;
                // Any value other than Cutoff or Scroll, such as an integer cast to the enum,
                // lands here and throws InvalidCastException; for an undefined value, ToString
                // prints its number.
                default:
                    throw new InvalidCastException("unknown type:" + contentOverflowActions.GetType().ToString() + "." + contentOverflowActions.ToString());
            }
        }

        /// <summary>
        /// Inverse of ToDto, so a value converted one way and then back comes out unchanged.
        /// </summary>
        public static ContentOverflowActions FromDto(this ContentOverflowActionsDto contentOverflowActionsDto)
        {
            switch (contentOverflowActionsDto)
            {
                case ContentOverflowActionsDto.Cutoff:
                    return ContentOverflowActions.Cutoff;
                case ContentOverflowActionsDto.Scroll:
                    return ContentOverflowActions.Scroll;
                default:
                    throw new InvalidCastException("unknown type:" + contentOverflowActionsDto.GetType().ToString() + "." + contentOverflowActionsDto.ToString());
            }
        }
    }
}
