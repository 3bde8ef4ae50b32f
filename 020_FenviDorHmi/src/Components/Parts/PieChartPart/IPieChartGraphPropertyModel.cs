/*
 * Pie-chart graph properties: language choice and a point position. Channel text and title text
 * each carry a text-use type, a font and a text library id. The title also has display and
 * same-as-channel flags, plus the channel collection.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Components.Parts.PieChartPart
{
    public interface IPieChartGraphPropertyModel
    {
        bool IsLanguageIndependent { get; }
        int Language { get; }
        int PointX { get; }
        int PointY { get; }
        //二排饼图显示数据
        TextUsingType ChannelTextUsingType { get; }
        IFontModel ChannelFontInfo { get; }
        /// <summary>
        /// ChannelTextLibId and TitleTextLibId are the only settable members here.
        /// </summary>
        System.Guid ChannelTextLibId { get; set; }
        //饼图名称显示
        TextUsingType TitleTextUsingType { get; }
        IFontModel TitleFontInfo { get; }
        bool IsUseDisplayTitle { get; }
        bool IsSameWithChannel { get; }
        //多语言文本索引
        System.Guid TitleTextLibId { get; set; }
        Dictionary<int, string> TitleText { get; }

        IEnumerable<IPieChartChannelItem> ChannelCollection { get; }
    }
}
