/*
 * Converts SelectionBoxType to SelectionBoxTypeDto and back for SingleSelection and
 * MultiSelection, matching by name so that each method reverses the other regardless of the enums'
 * numeric values.
 */
using System;
using FenviDor.Components.Parts.SingleSelectorPart;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public static class SelectionBoxTypeExtension
    {
         public static SelectionBoxTypeDto ToDto(this SelectionBoxType selectionBoxType)
        {
            switch (selectionBoxType)
            {
                case SelectionBoxType.SingleSelection:
                    return SelectionBoxTypeDto.SingleSelection;

                case SelectionBoxType.MultiSelection:
                    return SelectionBoxTypeDto.MultiSelection;

                default:
                    // Any value other than the two listed throws InvalidCastException rather than
                    // defaulting to single selection. A new member needs a case in both methods.
                    throw new InvalidCastException("unknown type:" + selectionBoxType.GetType()
                        + "." + selectionBoxType);
            }
        }

        public static SelectionBoxType FromDto(this SelectionBoxTypeDto selectionBoxTypeDto)
        {
            switch (selectionBoxTypeDto)
            {

                case SelectionBoxTypeDto.SingleSelection:
                    return SelectionBoxType.SingleSelection;

                case SelectionBoxTypeDto.MultiSelection:
                    return SelectionBoxType.MultiSelection;
                default:
                    // DTO values outside the two cases fail the same way.
                    throw new InvalidCastException("unknown type:" + selectionBoxTypeDto.GetType()
                        + "." + selectionBoxTypeDto);
            }
        }
    }
}
