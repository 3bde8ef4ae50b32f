/*
 * Conductor for the simulated pipeline component's property dialog. The constructor adds five tabs
 * in fixed order: pipe settings, flow-block settings, graph properties, dynamic graphics and
 * conditional display settings. Each tab is built on part of the PipelineInfo model. The
 * flow-block tab also receives the whole model so it can follow pipe-direction changes. LocateItem
 * maps location frames to tabs by index, so it depends on that order.
 */
using Caliburn.Micro;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using FenviDor.View;
using ImmutableKeyAttribute = Torvoto.ImmutableKeyAttribute;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using System;
using System.Windows;
using FenviDor.Locating;
namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    /// 模拟管道
    /// </summary>
    [ImmutableKey("PipelineInfoComponentView")]
    public class PipelineInfoViewModel : ComponentConductorBase<PipelineInfo>
    {
        /// <summary>
        /// The graph-property tab is held in this property as well as in Items; it is built with a
        /// GraphPropertyViewNew view and its own title.
        /// </summary>
        [NotNull]
        public GraphPropertyViewModel GraphPropertyViewModel { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public PipelineInfoViewModel([NotNull] PipelineInfo model)
            : base(model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            // Model is assigned again here after the base constructor has already received it.
            Model = model;

            // Items order is fixed. LocateItem returns Items[1] to Items[4] by position, so
            // inserting or reordering tabs here means updating it too.
            Items.Add(new PipelineNormalViewModel(Model.PipelineSettings));
            Items.Add(new FlowBlockNormalViewModel(Model, Model.FlowBlockSettings));
            GraphPropertyViewModel = new GraphPropertyViewModel(Model.GraphicsesProperty, new GraphPropertyViewNew(), false) { DisplayName = "${res:FlowBlockGraphProperty}".Parse() };
            Items.Add(GraphPropertyViewModel);
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return "${res:XML.MainMenu.StudioComponent.CreatePipeline}".Parse();
        }

        #region implement abstract methods

        /// <summary>
        /// 创建View
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            // Uses the shared ConductorBaseView with a uniform Thickness of 8 rather than a
            // part-specific view.
            return new FenviDor.View.ConductorBaseView(false, new Thickness(8));
        }

        #endregion

        #region Implementation of ILocator.        

        /// <summary>
        /// No frame maps to Items[0], the pipe settings tab; frames not matched below go to the
        /// base lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == PipelineLocationTable.FlowBlockSettings)
            {
                // Index 1 is the FlowBlockNormalViewModel, the second tab added in the
                // constructor.
                return Items[1];
            }
            if (locationFrame == PipelineLocationTable.GraphicsesProperty)
            {
                return Items[2];
            }
            if (locationFrame == PipelineLocationTable.DynamicGraphInfo)
            {
                return Items[3];
            }
            if (locationFrame == PipelineLocationTable.DisplaySettings)
            {
                return Items[4];
            }
            return base.LocateItem(locationFrame);
        }

        #endregion
    }
}
