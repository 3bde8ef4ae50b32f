/*
 * Conductor for the XY chart editor, holding four tabs (normal, channel, scale and display
 * settings), each built from one part of a single XYChartInfo. The channel tab also receives the
 * whole model, and the scale tab receives this conductor. The title comes from a string resource,
 * and locating maps each location frame to a tab.
 */
namespace FenviDor.Components.Parts.XYChartPart
{
    using Torvoto;
    using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
    using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
    using FenviDor.Locating;
    using ICSharpCode.Core;

    [ImmutableKey("XYChartView")]
    public class XYChartViewModel : ComponentConductorBase<XYChartInfo>
    {
        public XYChartViewModel(XYChartInfo item)
            : base(item)
        {
            Items.Add(new XYChartNormalViewModel(Model.NormalInfo));
            Items.Add(new XYChartChannelViewModel(Model.ChannelInfo, Model));
            Items.Add(new XYChartScaleViewModel(Model.ScaleInfo, this));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, true));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.XYChartPart.TITLE_NAME}");
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {

            // Tabs are found by their position in Items, so this mapping must follow the order of
            // the Items.Add calls in the constructor. Frames that match none of the four fall
            // through to the base class.
            if (locationFrame == XYChartLocationTable.NormalInfo)
            {
                return Items[0];
            }

            if (locationFrame == XYChartLocationTable.ChannelInfo)
            {
                return Items[1];
            }

            if (locationFrame == XYChartLocationTable.ScaleInfo)
            {
                return Items[2];
            }

            if (locationFrame == XYChartLocationTable.DisplaySettings)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
