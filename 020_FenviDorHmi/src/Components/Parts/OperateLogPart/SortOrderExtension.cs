/*
 * Converts SortOrder to SortOrderDto and back for Ascending and Descending, matching by name both
 * ways. Any other value, in either direction, throws InvalidCastException with the type and the
 * value in the message.
 */
using System;
using FenviDor.Components.Parts.OperateLogPart;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public static class SortOrderExtension
    {
        public static SortOrderDto ToDto(this SortOrder sortOrder)
        {
            switch (sortOrder)
            {
                case SortOrder.Ascending:
                    return SortOrderDto.Ascending;

                case SortOrder.Descending:
                    return SortOrderDto.Descending;

                default:
                    // There is no fallback order: a value other than the two listed fails here
                    // rather than defaulting to ascending.
                    throw new InvalidCastException("unknown type:" + sortOrder.GetType()
                        + "." + sortOrder);
            }
        }

        public static SortOrder FromDto(this SortOrderDto sortOrderDto)
        {
            switch (sortOrderDto)
            {

                case SortOrderDto.Ascending:
                    return SortOrder.Ascending;
                case SortOrderDto.Descending:
                    return SortOrder.Descending;

                default:
                    throw new InvalidCastException("unknown type:" + sortOrderDto.GetType()
                        + "." + sortOrderDto);
            }
        }
    }
}
