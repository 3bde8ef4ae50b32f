/*
 * Converts the HMI sort order enum to and from its DTO counterpart in
 * FenviDor.Components.Parts.HistoryDataPart. There is one switch for each direction. Each case
 * maps a member to the member of the same name, so the result does not depend on the numbers
 * behind either enum, and Ascending and Descending each come back as themselves after a round
 * trip.
 */
namespace FenviDor.Hmi.Components.Parts.HistoryDataPart
{
    using System;

    /// <summary>
    /// 类型 HistoryDataSortOrderDTO 扩展类
    /// </summary>
    /// <remarks>
    /// 行为：共暴露 2 个接口，分别对接 DTO 和类型转换之间双向转换
    /// </remarks>
    public static class HistoryDataSortOrderExtension
    {
        /// <summary>
        /// 将 <see cref="HistoryDataSortOrder"/> 转变为对应的 Dto
        /// </summary>
        public static FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto ToDto(this HistoryDataSortOrder historyDataSortOrder)
        {
            // A value outside Ascending and Descending, such as an integer cast to the enum, falls
            // to default. It throws InvalidCastException, whose message joins the full enum type
            // name, a dot and the value's ToString text.
            switch (historyDataSortOrder)
            {
                case HistoryDataSortOrder.Ascending:
                    return FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto.Ascending;
                case HistoryDataSortOrder.Descending:
                    return FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto.Descending;
                default:
                    throw new System.InvalidCastException("unknown type:" + historyDataSortOrder.GetType() + "." + historyDataSortOrder.ToString());
            }
        }

        /// <summary>
        /// 将 <see cref="FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto"/> 转变为对应的类型
        /// </summary>
        public static FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataSortOrder FromDto(this FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto historyDataSortOrderDto)
        {
            // This is the mirror of ToDto. A member added to either enum needs a case here and in
            // ToDto. Without one, converting it throws at run time, because the compiler does not
            // check that an enum switch covers every member.
            switch (historyDataSortOrderDto)
            {
                case FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto.Ascending:
                    return FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataSortOrder.Ascending;
                case FenviDor.Components.Parts.HistoryDataPart.HistoryDataSortOrderDto.Descending:
                    return FenviDor.Hmi.Components.Parts.HistoryDataPart.HistoryDataSortOrder.Descending;
                default:
                    throw new System.InvalidCastException("unknown type:" + historyDataSortOrderDto.GetType() + "." + historyDataSortOrderDto.ToString());
            }
        }
    }
}
