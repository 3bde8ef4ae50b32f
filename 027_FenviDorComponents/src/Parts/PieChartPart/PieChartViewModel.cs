/*
 * Builds the property editor for a pie chart component as a conductor of five child view models,
 * added in the constructor. LocateItem checks for the same five types. While the view exists, a
 * handler listens for child changes on the display settings. When the height changes, it shifts
 * the graph's PointX by the same amount, and the handler is detached on deactivation. OK applies
 * the channel color list on the normal settings before the base confirmation runs.
 */
using Caliburn.Micro;
using Torvoto;
using FenviDor.Components.Graphicses;
using FenviDor.Locating;
using ICSharpCode.Core;
using System;
using System.Linq;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.PieChartPart;
using FenviDor.View;

namespace FenviDor.Components.Parts.PieChartPart
{
    [ImmutableKey("PieChartView")]
    public class PieChartViewModel : ComponentConductorBase<PieChartInfo>
    {
        public PieChartViewModel(PieChartInfo model)
            : base(model)
        {
            Items.Add(new PieChartNormalViewModel(model.NormalSettings));
            Items.Add(new PieChartBackgroundAndBorderViewModel(model.BackgroundAndBorder));
            Items.Add(new PieChartGraphPropertyViewModel(model.GraphProperty));
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
            Height = Model.DisplaySettings.Position.Height;
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:HMI_Component_PieChart}");
        }

        /// <summary>
        /// Last height seen by the change handler, seeded in the constructor and used to compute
        /// the difference on each Height notification.
        /// </summary>
        private double Height { get; set; }
        protected override object CreateView()
        {
            Model.DisplaySettings.ChildChanged += DisplaySettings_ChildChanged;
            return new ConductorBaseView(false, new Thickness(8), null, false);
        }
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            Model.DisplaySettings.ChildChanged -= DisplaySettings_ChildChanged;
        }
        private void DisplaySettings_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == "Height")
                {
                    // Only a non-negative PointX is shifted, and a negative one is left untouched.
                    // For example, a height change from 200 to 250 moves PointX from 30 to 80. A
                    // change from 200 to 100 gives -70, which is clamped to 0.
                    if (Model.GraphProperty.PointX >= 0)
                    {
                        // Convert.ToInt32 rounds the double difference to the nearest integer, and
                        // halves go to the even value.
                        Model.GraphProperty.PointX += Convert.ToInt32(Model.DisplaySettings.Position.Height - Height);
                        if (Model.GraphProperty.PointX < 0)
                        {
                            Model.GraphProperty.PointX = 0;
                        }
                    }
                    // Updated even when PointX was not shifted, so the next difference is measured
                    // from the current height.
                    Height = Model.DisplaySettings.Position.Height;
                }
            }
        }
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PieChartLocationTable.NormalSettings)
            {
                return Items.First(t => t is PieChartNormalViewModel);
            }
            if (locationFrame == PieChartLocationTable.BackgroundAndBorder)
            {
                return Items.First(t => t is PieChartBackgroundAndBorderViewModel);
            }
            if (locationFrame == PieChartLocationTable.GraphProperty)
            {
                return Items.First(t => t is PieChartGraphPropertyViewModel);
            }
            if (locationFrame == PieChartLocationTable.DynamicGraph)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            if (locationFrame == PieChartLocationTable.DisplaySettings)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            return base.LocateItem(locationFrame);
        }
        public override void OK()
        {
            // Called before base.OK so the channel colors are applied before the base confirmation
            // logic runs.
            this.Model.NormalSettings.ApplyChannelColorList();
            base.OK();
        }
    }
}
