/*
 * Builds the tabbed settings dialog for a sector ring. The general tab comes first; for components
 * outside the graph library, the dynamic-graph, closed-graph lamp and display tabs follow in that
 * order. LocateItem turns SectorRingLocationTable frames into tabs by that fixed position. It
 * returns the first tab without a Count check because the constructor always adds it.
 */
using Torvoto;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Locating;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("SectorRingSettingView")]
    public class SectorRingSettingViewModel : ComponentConductorBase<SectorRingInfo>
    {
        public SectorRingSettingViewModel(SectorRingInfo item)
            : base(item)
        {
            Items.Add(new SectorRingSettingNormalViewModel(Model.NormalInfo, this));

            if (item.IsGraphLibraryComponent == false)
            {
                Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo));
                Items.Add(new LampForClosedGraphViewModel(Model.LampInfo));
                Items.Add(new DisplaySettingViewModel(Model.DisplayInfo));
            }
        }

        protected override string GetTitleName()
        {
            return "${res:FenviDor.Components.Graphicses.SectorRingSetting.TITLE_NAME}".Translate();
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == SectorRingLocationTable.NormalInfo)
            {
                return Items[0];
            }
            // Later tabs exist only for non-library components, so each index is guarded by Count.
            // A missing tab or an unknown frame falls back to base.LocateItem.
            if (locationFrame == SectorRingLocationTable.DynamicGraph && Items.Count > 1)
            {
                return Items[1];
            }
            if (locationFrame == SectorRingLocationTable.Lamp && Items.Count > 2)
            {
                return Items[2];
            }
            if (locationFrame == SectorRingLocationTable.DisplayInfo && Items.Count > 3)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
