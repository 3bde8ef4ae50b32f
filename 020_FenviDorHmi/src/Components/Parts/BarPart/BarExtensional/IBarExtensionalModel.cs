/*
 * Holds a bar chart's extended settings: a bound-alarm switch with top and bottom bound values,
 * and a block-marking switch with block and block error values.
 */
namespace FenviDor.Hmi.Components.Parts.BarPart.BarExtensional
{
    using FenviDor.Hmi.Data;

    /// <summary>
    ///     定义条形图扩展设定的接口。
    /// </summary>
    public interface IBarExtensionalModel
    {
        bool AlarmAtBound { get; }

        IDataModel TopBound { get; }

        IDataModel BottomBound { get; }

        bool MarkingBlock { get; }

        IDataModel BlockValue { get; }

        IDataModel BlockErrorValue { get; }
    }
}
