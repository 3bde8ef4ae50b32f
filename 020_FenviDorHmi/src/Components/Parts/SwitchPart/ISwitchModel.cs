/*
 * Root model of a switch part; it also extends the component, graphic and comment interfaces. It
 * gathers the settings groups as read-only properties: switch actions, indicator, tag, graph,
 * control settings, conditional display and dynamic graph. Two parallel sets appear:
 * SwitchProperty, Indicator and TagProperty use the SwitchPart models, while SwitchSettings,
 * NewIndicator and NewTag use the SwitchNew, Indicator and Tag types.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.Tag;

namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ISwitchModel : IComponentModel, IGraphicModel, IHasComment
    {
        #region Properties

        ISwitchPropertyModel SwitchProperty { get; }

        IIndicatorPropertyModel Indicator { get; }

        ITagPropertyModel TagProperty { get; }

        IGraphPropertyModel GraphProperty { get; }

        IControlSettingsPropertyModel ControlSettingsProperty { get; }

        IDisplaySettingsWithConditionModel DisplaySettings { get; }

        IDynamicGraphModel DynamicGraphInfo { get; }

        IIndicator NewIndicator { get; }

        ITagData NewTag { get; }

        ISwitchSettingsData SwitchSettings { get; }

        #endregion
    }
}
