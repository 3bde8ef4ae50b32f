/*
 * Top-level switch-change model: normal settings, separate bit and word settings, and graphic
 * properties reused from the switch part. It also holds control, conditional display,
 * communication and dynamic graph settings. The bit and word models sit side by side, and nothing
 * here says which one applies.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.SwitchChangePart
{
    public interface ISwitchChangeModel : IComponentModel, IGraphicModel, IHasComment
    {
        ISwitchChangeNormalModel SwitchChangeNormalInfo { get; }
        /// <summary>
        /// DynamicGraphInfo is the only section annotated NotNull; the other seven carry no
        /// nullability annotation.
        /// </summary>
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
        ISwitchChangeBitModel SwitchChangeBitInfo { get; }
        ISwitchChangeWordModel SwitchChangeWordInfo { get; }
        IGraphPropertyModel GraphProperty { get; }
        IControlSettingsPropertyModel ControlSettingsProperty { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        ICommunicationSettingModel CommunicationSetting { get; }
    }
}
