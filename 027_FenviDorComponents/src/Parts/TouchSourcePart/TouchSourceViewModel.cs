/*
 * Conductor view-model for a touch source component's settings, built from a required model. Its
 * constructor fills Items with three tab view-models in order: generic settings, dynamic graph and
 * position-only display settings, each bound to the matching part of the model. LocateItem
 * resolves the generic and dynamic-graph location frames to those tabs and passes any other frame
 * to the base class.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Locating;
using FenviDor.View;
using System.Windows;
using System.Linq;

namespace FenviDor.Components.Parts.TouchSourcePart
{
    [Torvoto.ImmutableKey("TouchSourceComponentView")]
    public class TouchSourceViewModel : ComponentConductorBase<TouchSourceInfo>
    {
        public TouchSourceViewModel([Torvoto.Annotations.NotNull] TouchSourceInfo model)
            : base(model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            Items.Add(new TouchSourceGenericViewModel(model.GenericSettings));

            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo));

            Items.Add(new DisplaySettingsPositionOnlyViewModel(Model.GraphicsPosition));
        }



        protected override string GetTitleName()
        {
            return FenviDor.Services.Fs.StringParser.Parse("${res:TouchSourcePart.Settings.Title}");
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // First picks the tab by type, and it finds one here because the constructor adds one
            // tab of each type.
            if (locationFrame == FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.GenericSettings)
            {
                return Items.First(t => t is TouchSourceGenericViewModel);
            }
            if (locationFrame == FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
