/*
 * Builds the tabbed settings dialog for an ellipse. The general tab comes first; ellipses outside
 * the graph library also get dynamic-graph, closed-graph lamp and display tabs, in that order.
 * LocateItem resolves PolygonLocationTable frames to those tabs by position, so the tab order here
 * and the indexes there must agree.
 */
using Torvoto;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Locating;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("EllipseView")]
    public class EllipseViewModel : ComponentConductorBase<EllipseInfo>
    {
        public EllipseViewModel(EllipseInfo item)
            : base(item)
        {
            Items.Add(new EllipseNormalViewModel(Model.NormalInfo, this));

            if (item.IsGraphLibraryComponent == false)
            {
                Items.Add(new DynamicGraphViewModel(Model.DynamicGraph));
                Items.Add(new LampForClosedGraphViewModel(Model.LampInfo));
                Items.Add(new DisplaySettingViewModel(Model.DisplaySetting));
            }
        }

        protected override string GetTitleName()
        {
            return "${res:FenviDor.Components.Graphicses.Ellipse.TITLE_NAME}".Translate();
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PolygonLocationTable.NormalInfo)
            {
                return Items[0];
            }
            // The Count checks keep library ellipses, which hold only the general tab, from
            // indexing past the list. Such frames go to the base lookup instead.
            if (locationFrame == PolygonLocationTable.DynamicGraph && Items.Count > 1)
            {
                return Items[1];
            }
            if (locationFrame == PolygonLocationTable.Lamp && Items.Count > 2)
            {
                return Items[2];
            }
            if (locationFrame == PolygonLocationTable.DisplayInfo && Items.Count > 3)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
