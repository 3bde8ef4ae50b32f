/*
 * Calendar and time part model: joins the shared component, graphic and comment contracts with
 * normal settings, conditional display, dynamic graph and graph property members.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;

namespace FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime {
    public interface ICalendarAndTimeModel : IComponentModel, IGraphicModel, IHasComment {
        /// <summary>
        /// All four members carry NotNull, so an implementation should return an object for each.
        /// </summary>
        [NotNull]
        ICalendarAndTimeNormalModel NormalInfo { get; }
        [NotNull]
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
        [NotNull]
        IGraphPropertyModel GraphProperty { get; }
    }
}
