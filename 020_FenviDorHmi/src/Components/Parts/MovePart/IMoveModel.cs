/*
 * Move part model: normal axis settings, conditional display and graph property. It has two
 * indicator and tag pairs: the property-model pair, and the IIndicator and ITagData pair whose
 * names start with New.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.Tag;

namespace FenviDor.Hmi.Components.Parts.MovePart {
    public interface IMoveModel : IComponentModel, IGraphicModel, IHasComment {
        IMovePartNormalModel MovePartNormalInfo { get; }
        IIndicatorPropertyModel IndicatorProperty { get; }
        ITagPropertyModel TagProperty { get; }
        IGraphPropertyModel GraphProperty { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        IIndicator NewIndicator { get; }
        ITagData NewTag { get; }
    }
}
