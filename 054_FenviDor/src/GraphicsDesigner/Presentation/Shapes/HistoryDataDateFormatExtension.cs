/*
 * Converts values between HistoryDataDateFormat and HistoryDataDateFormatDto, matching
 * Date_Month_Year, Month_Date_Year and Year_Month_Date by name in both directions. Both switches
 * share those three cases, so ToDto followed by FromDto returns the starting value. Any other
 * value throws InvalidCastException naming the enum type and the value.
 */
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 历史数据图日期格式 扩展方法类
    /// </summary>
    public static class HistoryDataDateFormatExtension
    {
        public static HistoryDataDateFormatDto ToDto(this HistoryDataDateFormat historyDataDateFormat)
        {
            switch (historyDataDateFormat)
            {
                case HistoryDataDateFormat.Date_Month_Year:
                    return HistoryDataDateFormatDto.Date_Month_Year;
                case HistoryDataDateFormat.Month_Date_Year:
                    return HistoryDataDateFormatDto.Month_Date_Year;
                case HistoryDataDateFormat.Year_Month_Date:
                    return HistoryDataDateFormatDto.Year_Month_Date;
                default:
                    // The message ends with the value's text, which is a bare number when no
                    // member matches.
                    throw new System.InvalidCastException("unknown type:" + historyDataDateFormat.GetType() + "." + historyDataDateFormat);
            } // switch
        }

        /// <summary>
        /// Inverse of ToDto: HistoryDataDateFormatDto.Month_Date_Year returns
        /// HistoryDataDateFormat.Month_Date_Year, and an unmatched value throws instead of picking
        /// a format.
        /// </summary>
        public static HistoryDataDateFormat FromDto(this HistoryDataDateFormatDto historyDataDateFormatDto)
        {
            switch (historyDataDateFormatDto)
            {
                case HistoryDataDateFormatDto.Date_Month_Year:
                    return HistoryDataDateFormat.Date_Month_Year;
                case HistoryDataDateFormatDto.Month_Date_Year:
                    return HistoryDataDateFormat.Month_Date_Year;
                case HistoryDataDateFormatDto.Year_Month_Date:
                    return HistoryDataDateFormat.Year_Month_Date;
                default:
                    throw new System.InvalidCastException("unknown type:" + historyDataDateFormatDto.GetType() + "." + historyDataDateFormatDto);
            } // switch
        }
    }
}
