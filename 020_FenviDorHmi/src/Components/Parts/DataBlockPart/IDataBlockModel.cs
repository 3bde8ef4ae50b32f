/*
 * Declares the data block component model, which is a component, a graphic and a commented item at
 * once. It is built from normal, channel and scale settings plus conditional display settings, and
 * none of them is marked NotNull.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    using Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     表示数据块组件的接口。
    /// </summary>
    public interface IDataBlockModel : IComponentModel, IGraphicModel, IHasComment
    {
        IDataBlockNormalModel DataBlockNormalInfo
        {
            get;
        }

        IDataBlockChannelModel DataBlockChannelInfo
        {
            get;
        }

        IDataBlockScaleModel DataBlockScaleInfo
        {
            get;
        }

        IDisplaySettingsWithConditionModel DisplaySettings
        {
            get;
        }
    }
}
