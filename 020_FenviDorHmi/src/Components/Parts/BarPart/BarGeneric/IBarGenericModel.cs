/*
 * Holds a bar chart's general settings: its shape and type, its minimum, maximum and origin as
 * number models, and the address it reads from.
 */
namespace FenviDor.Hmi.Components.Parts.BarPart.BarGeneric
{
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Number;

    /// <summary>
    ///     定义条形图的通用设定的接口。
    /// </summary>
    public interface IBarGenericModel
    {
        BarShape BarShape { get; }

        BarType BarType { get; }

        INumberModel Minimun { get; }

        INumberModel Maximun { get; }

        INumberModel OriginVariable { get; }

        IWritableAddress ReadAddress { get; }
    }
}
