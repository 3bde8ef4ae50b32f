/*
 * Normal pie-chart settings: channel count, sector direction, data type and font, and a full-angle
 * flag with start and end angles. It also holds sector width, border flag and colour, and a colour
 * list for each channel. A read address and a command address come with percentage-write and
 * data-display flags.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.PieChartPart
{
    public interface IPieChartNormalModel
    {
        //通道的个数
        int ChannelNum { get; }
        //扇区方向
        BarSectorDirection SectorDirection { get; }
        //饼图展示数据类型
        PieChartDataType PieChartDataType { get; }
        //设置显示数据的字体信息
        IFontModel DataFontInfo { get; }
        //是否全角度
        bool IsFullAngle { get; }
        //开始角度
        int StartAngle { get; }
        //结束角度
        int EndAngle { get; }
        //扇区宽度
        int SecterWidth { get; }
        bool IsBorder { get; }
        //边界颜色
        string BorderColor { get; }
        //每一层的颜色
        List<string> ChannelColorList { get; }

        IWritableAddress ReadAddress { get; }

        bool IsPresentationPercentageWrite { get; }

        IWritableAddress CommandOperationAddress { get; }

        bool IsPieChartPresentationDisplaysData { get; }

        /// <summary>
        /// PercentageVisibility and RegisterDesVisibility are strings, not booleans.
        /// </summary>
        string PercentageVisibility { get; }
        string RegisterDesVisibility { get; }

    }
}
