/*
 * Top-level single-selector model: conditional display, normal read/write address settings, state
 * and text settings, graphic properties reused from the switch part, control settings and
 * communication settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    public interface ISingleSelectorModel : IComponentModel, IGraphicModel, IHasComment
    {
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        /// <summary>
        /// NormalInfo holds the read, write, authorized and write-control addresses, plus the data
        /// source type, the sample id and the data source address.
        /// </summary>
        ISingleSelectorNormalModel NormalInfo { get; }
        ISingleSelectorSettingModel SettingInfo { get; }
        IGraphPropertyModel GraphProperty { get; }
        IControlSettingsPropertyModel ControlSettingsProperty { get; }
        ICommunicationSettingModel CommunicationSetting { get; }
    }
}
