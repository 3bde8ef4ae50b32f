/*
 * Builds the tabbed settings dialog for an arc component. The constructor fills Items with the
 * general tab first; unless the arc belongs to the graph library, it then adds the dynamic-graph,
 * unclosed-graph lamp and display tabs in that order. LocateItem maps a location frame to a tab by
 * that fixed position, so the constructor order and the indexes in LocateItem must stay in step.
 */
#region using directives

using Torvoto;
using FenviDor;


using System.Windows;
using Caliburn.Micro;

using FenviDor.Components;

using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Locating;

#endregion

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("ArcSettingView")]
    public class ArcSettingViewModel : ComponentConductorBase<ArcInfo>
    {
        public ArcSettingViewModel(ArcInfo item)
            : base(item)
        {
            Items.Add(new ArcSettingNormalViewModel(Model.NormalInfo, this));
            if (item.IsGraphLibraryComponent == false)
            {
                Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo));
                Items.Add(new LampForUnClosedGraphViewModel(Model.LampInfo));
                Items.Add(new DisplaySettingViewModel(Model.DisplayInfo));
            }
        }

        protected override string GetTitleName()
        {
            return "${res:FenviDor.Components.Graphicses.ArcSetting.TITLE_NAME}".Translate();
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == ArcLocationTable.NormalInfo)
            {
                return Items[0];
            }
            // The Count guards cover library arcs, which hold only the general tab. An unmatched
            // frame, or one whose tab is absent, falls through to the base lookup.
            if (locationFrame == ArcLocationTable.DynamicGraph && Items.Count > 1)
            {
                return Items[1];
            }
            if (locationFrame == ArcLocationTable.Lamp && Items.Count > 2)
            {
                return Items[2];
            }
            if (locationFrame == ArcLocationTable.DisplayInfo && Items.Count > 3)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
