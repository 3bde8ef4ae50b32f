/*
 * Converts cursor move types between CursorMoveType and CursorMoveTypeDto, matching Flow, Fixed
 * and Both by name. Any value without a case maps to Flow instead of throwing.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public static class CursorMoveTypeExtension
    {
        public static CursorMoveTypeDto ToDto(this CursorMoveType cursorMove)
        {
            switch (cursorMove) 
            {
                case CursorMoveType.Flow:
                    return CursorMoveTypeDto.Flow;
                case CursorMoveType.Fixed:
                    return CursorMoveTypeDto.Fixed;
                case CursorMoveType.Both:
                    return CursorMoveTypeDto.Both;
                default:
                    // This is the fallback. An unlisted value, for example a number cast into the
                    // enum, becomes Flow with no error, so it does not round-trip.
                    return CursorMoveTypeDto.Flow;
            }
        }

        public static CursorMoveType FromDto(this CursorMoveTypeDto moveTypeDto)
        {
            switch (moveTypeDto)
            {
                case CursorMoveTypeDto.Flow:
                    return CursorMoveType.Flow;
                case CursorMoveTypeDto.Fixed:
                    return CursorMoveType.Fixed;
                case CursorMoveTypeDto.Both:
                    return CursorMoveType.Both;
                default:
                    // The same fallback applies on the way back: an unmatched CursorMoveTypeDto
                    // becomes Flow.
                    return CursorMoveType.Flow;
            }
        }
    }
}
