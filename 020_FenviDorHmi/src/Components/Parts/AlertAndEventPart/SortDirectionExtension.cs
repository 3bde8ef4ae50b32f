/*
 * Converts the sort direction, Ascending or Descending, between SortDirection and SortDirectionDto
 * in both directions by member name; the two methods are inverses and throw InvalidCastException
 * on any other value.
 */
using System;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    /// <summary>
    ///     排列方向类型到指定值的扩展
    /// </summary>
    public static class SortDirectionExtension
    {
        /// <summary>
        ///     转换到Dto
        /// </summary>
        public static SortDirectionDto ToDto(this SortDirection sortDirection)
        {
            // The direction is carried over, never flipped: Ascending gives Ascending.
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    return SortDirectionDto.Ascending;
                case SortDirection.Descending:
                    return SortDirectionDto.Descending;
                default:
                    throw new InvalidCastException("unknown type:" + sortDirection.GetType() + "." + sortDirection);
            }
        }

        /// <summary>
        ///     从Dto转换
        /// </summary>
        public static SortDirection FromDto(this SortDirectionDto sortDirectionDto)
        {
            switch (sortDirectionDto)
            {
                case SortDirectionDto.Ascending:
                    return SortDirection.Ascending;
                case SortDirectionDto.Descending:
                    return SortDirection.Descending;
                default:
                    // An unnamed value cast into SortDirectionDto ends here rather than falling
                    // back to either direction.
                    throw new InvalidCastException("unknown type:" + sortDirectionDto.GetType() + "." + sortDirectionDto);
            }
        }
    }
}
