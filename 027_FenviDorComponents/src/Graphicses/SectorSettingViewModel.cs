/*
 * Conducts the sector component's settings dialog over a SectorInfo. The normal-settings tab is
 * added in every case. The dynamic-graph, lamp and display tabs are added only when the sector is
 * not a graph-library component. LocateItem maps location frames to tab indices in that same
 * order.
 */
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.GraphicsDesign;
using Csla.Core;

namespace FenviDor.Components.Graphicses
{
    public class SectorSettingViewModel : ComponentConductorBase<SectorInfo>
    {
        public SectorSettingViewModel(SectorInfo item)
            : base(item)
        {
            Items.Add(new SectorSettingNormalViewModel(this.Model.NormalInfo, this));
            // A graph-library sector therefore gets only one tab, and later index lookups must
            // check Items.Count.
            if (!item.IsGraphLibraryComponent)
            {
                Items.Add(new DynamicGraphViewModel(this.Model.DynamicGraphInfo, true));
                Items.Add(new LampForClosedGraphViewModel(this.Model.LampInfo));
                Items.Add(new DisplaySettingViewModel(this.Model.DisplayInfo));
            }
        }

        protected override string GetTitleName()
        {
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Graphicses.SectorSetting.TITLE_NAME}");
        }


        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == SectorLocationTable.NormalInfo)
            {
                return Items[0];
            }
            // Each count check keeps a library sector's single-tab list from being indexed past
            // its end; such frames fall through to the base lookup.
            if (locationFrame == SectorLocationTable.DynamicGraph && Items.Count > 1)
            {
                return Items[1];
            }
            if (locationFrame == SectorLocationTable.Lamp && Items.Count > 2)
            {
                return Items[2];
            }
            if (locationFrame == SectorLocationTable.DisplayInfo && Items.Count > 3)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
