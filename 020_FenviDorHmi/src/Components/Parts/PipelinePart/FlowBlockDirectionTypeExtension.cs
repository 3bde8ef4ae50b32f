/*
 * Converts FlowBlockDirectionType to FlowBlockDirectionTypeDto and back for four directions,
 * pairing members by name so each method undoes the other. Unlike most conversions in this
 * document, which throw InvalidCastException, both methods here throw InvalidEnumArgumentException
 * from System.ComponentModel. A caller that catches only one of these exception types will not
 * catch the other.
 */
using System.ComponentModel;
using FenviDor.Components.Parts.PipelinePart;

namespace FenviDor.Hmi.Components.Parts.PipelinePart
{
    public static  class FlowBlockDirectionTypeExtension
    {
        public static FlowBlockDirectionTypeDto ToDto(this FlowBlockDirectionType fileBrowserFontType)
        {
            switch (fileBrowserFontType)
            {
                case FlowBlockDirectionType.Left:
                    return FlowBlockDirectionTypeDto.Left;

                case FlowBlockDirectionType.Right:
                    return FlowBlockDirectionTypeDto.Right;

                case FlowBlockDirectionType.Up:
                    return FlowBlockDirectionTypeDto.Up;

                case FlowBlockDirectionType.Down:
                    return FlowBlockDirectionTypeDto.Down;

                default:
                    // string.Format fills {0} with the enum type and {1} with the value's text.
                    // The exception is built with its one-argument constructor, so only the
                    // message is set.
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", fileBrowserFontType.GetType(), fileBrowserFontType));
            }
        }

        public static FlowBlockDirectionType FromDto(this FlowBlockDirectionTypeDto fileBrowserFontTypeDto)
        {
            switch (fileBrowserFontTypeDto)
            {
                case FlowBlockDirectionTypeDto.Left:
                    return FlowBlockDirectionType.Left;

                case FlowBlockDirectionTypeDto.Right:
                    return FlowBlockDirectionType.Right;

                case FlowBlockDirectionTypeDto.Up:
                    return FlowBlockDirectionType.Up;

                case FlowBlockDirectionTypeDto.Down:
                    return FlowBlockDirectionType.Down;

                default:
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", fileBrowserFontTypeDto.GetType(), fileBrowserFontTypeDto));
            }
        }
    }
}
