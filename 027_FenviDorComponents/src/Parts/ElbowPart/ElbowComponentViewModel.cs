/*
 * Builds the property editor for an elbow component as a tabbed conductor whose pages edit the
 * model's graphics properties, dynamic graph info and display settings. The constructor adds the
 * three pages in a fixed order, and LocateItem maps each location frame to a page by that same
 * index, so any change to the Items.Add calls must be matched there.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.ElbowPart;
using System.Windows;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.ElbowPart
{
    /// <summary>
    ///     拐角视图模型.
    /// </summary>
    [ImmutableKey("ElbowComponentView")]
    public class ElbowComponentViewModel : ComponentConductorBase<ElbowComponentInfo>
    {
        #region Public Properties

        [NotNull]
        public GraphPropertyViewModel GraphPropertyViewModel { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="ElbowComponentViewModel"/> class.
        /// </summary>
        public ElbowComponentViewModel(ElbowComponentInfo model)
            : base(model)
        {
            // The graphics page is also exposed through GraphPropertyViewModel; it is built over
            // the model's GraphicsesProperty with a new GraphPropertyViewNew view and the key
            // "r.Elbow".
            GraphPropertyViewModel = new GraphPropertyViewModel(Model.GraphicsesProperty, new GraphPropertyViewNew(), true, "r.Elbow");
            Items.Add(GraphPropertyViewModel);
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo,false));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        #endregion

        #region 基类重写方法


        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:XML.MainMenu.StudioComponent.CreateElbow}");
        }

        protected override object CreateView()
        {
            return new View.ConductorBaseView();
        }

        /// <summary>
        /// Indices 0, 1 and 2 follow the Items order from the constructor; frames not in the elbow
        /// table fall through to the base lookup.
        /// </summary>
        protected override object LocateItem(FenviDor.Locating.TabItemLocationFrame locationFrame)
        {
            if (locationFrame == ElbowLocationTable.GraphicsesProperty)
            {
                return Items[0];
            }
            if (locationFrame == ElbowLocationTable.DynamicGraphInfo)
            {
                return Items[1];
            }
            if (locationFrame == ElbowLocationTable.DisplaySettings)
            {
                return Items[2];
            }
            return base.LocateItem(locationFrame);
        }

        #endregion
    }
}
