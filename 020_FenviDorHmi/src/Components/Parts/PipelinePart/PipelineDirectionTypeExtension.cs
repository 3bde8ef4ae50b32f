/*
 * Converts PipelineDirectionType to PipelineDirectionTypeDto and back for six members, Horizontal,
 * Vertical and four corner-named members, matching each by name. Both switches list the same six
 * names, so FromDto undoes ToDto for each of them. Values outside those six throw
 * InvalidEnumArgumentException, not the InvalidCastException used by most of the other conversions
 * here.
 */
using System.ComponentModel;
using FenviDor.Components.Parts.PipelinePart;

namespace FenviDor.Hmi.Components.Parts.PipelinePart
{
    public static class PipelineDirectionTypeExtension
    {
        public static PipelineDirectionTypeDto ToDto(this PipelineDirectionType fileBrowserFontType)
        {
            switch (fileBrowserFontType)
            {
                case PipelineDirectionType.Horizontal:
                    return PipelineDirectionTypeDto.Horizontal;

                case PipelineDirectionType.Vertical:
                    return PipelineDirectionTypeDto.Vertical;

                case PipelineDirectionType.UpperRight:
                    return PipelineDirectionTypeDto.UpperRight;

                case PipelineDirectionType.UpperLeft:
                    return PipelineDirectionTypeDto.UpperLeft;

                case PipelineDirectionType.BottomLeft:
                    return PipelineDirectionTypeDto.BottomLeft;

                case PipelineDirectionType.BottomRight:
                    return PipelineDirectionTypeDto.BottomRight;

                default:
                    // The message reads "unknown type:" followed by the type, a dot and the
                    // value's text, which is the same shape as the InvalidCastException messages
                    // elsewhere.
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", fileBrowserFontType.GetType(), fileBrowserFontType));
            }
        }

        public static PipelineDirectionType FromDto(this PipelineDirectionTypeDto fileBrowserFontTypeDto)
        {
            switch (fileBrowserFontTypeDto)
            {
                case PipelineDirectionTypeDto.Horizontal:
                    return PipelineDirectionType.Horizontal;

                case PipelineDirectionTypeDto.Vertical:
                    return PipelineDirectionType.Vertical;

                case PipelineDirectionTypeDto.UpperRight:
                    return PipelineDirectionType.UpperRight;

                case PipelineDirectionTypeDto.UpperLeft:
                    return PipelineDirectionType.UpperLeft;

                case PipelineDirectionTypeDto.BottomLeft:
                    return PipelineDirectionType.BottomLeft;

                case PipelineDirectionTypeDto.BottomRight:
                    return PipelineDirectionType.BottomRight;

                default:
                    // A DTO value outside the six cases throws the same exception type, so both
                    // directions fail alike.
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", fileBrowserFontTypeDto.GetType(), fileBrowserFontTypeDto));
            }
        }
    }
}
