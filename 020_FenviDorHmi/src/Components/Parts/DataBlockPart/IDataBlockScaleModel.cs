/*
 * Holds the data block's scale settings: a Y-axis switch, how the limits are obtained, and the
 * minimum and maximum as number models.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    using FenviDor.Hmi.Number;

    /// <summary>
    ///     表示数据块组件中坐标轴刻度的设定接口。
    /// </summary>
    public interface IDataBlockScaleModel
    {
        bool IsYAxisScale
        {
            get;
        }

        DataBlockScaleMinMaxType MinMaxType
        {
            get;
        }

        INumberModel Minimum
        {
            get;
        }

        INumberModel Maximum
        {
            get;
        }
    }
}
