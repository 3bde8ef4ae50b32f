/*
 * Converts each of the eleven SwitchActionType members listed below to the SwitchActionTypeDto
 * member of the same name, and back. Both methods are stateless switches that return from inside a
 * case, so control leaves at the matching name and only an unmatched value reaches the final
 * throw. The mapping ignores the underlying numbers, so renumbering or reordering either enum
 * leaves the results unchanged as long as the names still match.
 */
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    static public class SwitchActionTypeExtension
    {
        /// <summary>
        /// The result comes from the case whose name equals the argument, e.g. SlideClockwise
        /// returns SwitchActionTypeDto.SlideClockwise.
        /// </summary>
        static public FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto ToDto(this SwitchActionType switchActionType)
        {
            switch (switchActionType)
            {
            // The key and click cases come first, then the Slide directions, then ConstSet and
            // Quit; the order only affects readability, since each case label is a distinct
            // constant.
            case SwitchActionType.KeyDown:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.KeyDown;
            case SwitchActionType.KeyUp:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.KeyUp;
            case SwitchActionType.DoubleClick:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.DoubleClick;
            case SwitchActionType.SlideUp:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideUp;
            case SwitchActionType.SlideDown:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideDown;
            case SwitchActionType.SlideLeft:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideLeft;
            case SwitchActionType.SlideRight:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideRight;
            case SwitchActionType.SlideClockwise:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideClockwise;
            case SwitchActionType.SlideAnticlockwise:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideAnticlockwise;
            case SwitchActionType.ConstSet:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.ConstSet;
            case SwitchActionType.Quit:
                return FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.Quit;
            }
            // An unlisted value, for instance an integer cast to SwitchActionType that matches no
            // case, ends here with InvalidCastException carrying the type name and the value's
            // text.
            throw new System.InvalidCastException("unknown type:" + switchActionType.GetType()?.ToString() + "." + switchActionType.ToString());
        }
        /// <summary>
        /// Inverse of ToDto with the same cases; a stored value outside them throws instead of
        /// loading as another gesture.
        /// </summary>
        static public SwitchActionType FromDto(this FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto switchActionTypeDto)
        {
            // Must list the same eleven names as ToDto; a name present in only one of the two
            // switches makes conversion throw in the other direction.
            switch (switchActionTypeDto)
            {
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.KeyDown:
                return SwitchActionType.KeyDown;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.KeyUp:
                return SwitchActionType.KeyUp;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.DoubleClick:
                return SwitchActionType.DoubleClick;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideUp:
                return SwitchActionType.SlideUp;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideDown:
                return SwitchActionType.SlideDown;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideLeft:
                return SwitchActionType.SlideLeft;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideRight:
                return SwitchActionType.SlideRight;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideClockwise:
                return SwitchActionType.SlideClockwise;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.SlideAnticlockwise:
                return SwitchActionType.SlideAnticlockwise;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.ConstSet:
                return SwitchActionType.ConstSet;
            case FenviDor.Components.Parts.SwitchPart.SwitchActionTypeDto.Quit:
                return SwitchActionType.Quit;
            }
            throw new System.InvalidCastException("unknown type:" + switchActionTypeDto.GetType()?.ToString() + "." + switchActionTypeDto.ToString());
        }
    }
}
