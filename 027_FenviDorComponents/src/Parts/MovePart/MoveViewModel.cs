/*
 * Builds the property dialog of a move component as a conductor over five tabs, added in this
 * order: normal move settings, indicator, tag, graph property and display settings. LocateItem
 * maps each MoveLocationTable frame to a tab by index, so the constructor's order and those
 * indices must change together. On OK the component can be sized from the tag's minimum content
 * size before the base confirms. Tag status count messages are forwarded to the tag tab.
 */
using System;
using System.Linq;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.View;

namespace FenviDor.Components.Parts.MovePart
{
	[ImmutableKey("MoveComponentView")]
	public class MoveViewModel : Components.ComponentConductorBase<MoveInfo>, IHandle<TagStatusCountChangedMessage>
	{
		#region default fields.

		private readonly IHmiProject _project;

        [NotNull]
		public GraphPropertyViewModel GraphPropertyViewModel
		{
			get;
			private set;
		}

        public Boolean AutoShowFirstSwitchActionSetting { get; set; }

		#endregion

		#region ctors...

		/// <summary>
		/// Uses the project currently open in the project service.
		/// </summary>
		public MoveViewModel(MoveInfo item)
			: this(item, HmiServices.ProjectService.CurrentProject)
		{
		}

        public MoveViewModel(MoveInfo item, [NotNull]IHmiProject project)
	        : base(item)
	    {
            // A null project throws before any tab is built, because the indicator and tag tabs
            // load their models from its services.
            if(project == null) throw new ArgumentNullException("project");
	        
            _project = project;
            
            Items.Add(new MovePartNormalViewModel(this.Model.MovePartNormalInfo));
		    Items.Add(GetIndicatorViewModel(item, project));
			Items.Add(GetTagViewModel(item, project));
			this.GraphPropertyViewModel = new GraphPropertyViewModel(this.Model.GraphProperty,
																			   new GraphPropertyViewNew(), false);
			Items.Add(this.GraphPropertyViewModel);
            Items.Add(new Components.Parts.DisplaySettingsWithConditionViewModel(this.Model.DisplaySettings, false));
        }

        private static IndicatorViewModel GetIndicatorViewModel(MoveInfo item, [NotNull]IHmiProject project)
        {
            const Boolean enableClickToResetPrecomputeDestination = true;

            // Both the view model and its model come from the IoC container. The model is loaded
            // from the component's indicator data with the project's device and address label
            // services, the event aggregator and the click-to-reset flag set to true.
            var indicatorViewModel = IoC.Resolve<IndicatorViewModel>();

            indicatorViewModel.Model = IoC.Resolve<IndicatorInfo>().Load(item.Indicator, project.Services.DeviceService, project.Services.AddressLabelService, IoC.Resolve<IEventAggregator>(), enableClickToResetPrecomputeDestination);

            return indicatorViewModel;
        }

		private static TagViewModel GetTagViewModel(MoveInfo item, [NotNull]IHmiProject project)
		{
			var tagViewModel = IoC.Resolve<TagViewModel>();

			// The tag model is loaded from the component's tag data with the project's language
			// configuration and text library services.
			tagViewModel.Model = IoC.Resolve<TagInfo>().Load(item.Tag, project.Services.LanguageConfigurationService, project.Services.TextLibraryService);

			return tagViewModel;
		}

		#endregion

		#region overrides...

		protected override object CreateView()
		{
			return new ConductorBaseView(false, new System.Windows.Thickness(8), null, false);
		}

		protected override string GetTitleName()
		{
			return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.Name}");
		}

		public TagViewModel TagViewModel
		{
			get
			{
				// Looked up by type rather than by index, and null if no tag tab is present.
				return Items.OfType<TagViewModel>().FirstOrDefault();
			}
		}

        public override void OK()
        {
            // When this is set, width and height are the tag's minimum size plus 20 but never
            // below 50: a minimum width of 20 gives 50, and one of 100 gives 120. The values are
            // written to the model before base.OK runs.
            if (AutoShowFirstSwitchActionSetting)
            {
                var componentSizeLimt = Components.Text.ComponentSizeLimtFactory.CreateForTag(new TagPropertyInfoAdapter(this.Model.Tag), GraphicsAnimationModel.ToAnimation(this.Model.Tag.Animation), this._project.Services.LanguageConfigurationService, this._project.Services.TextLibraryService);
                var width = componentSizeLimt.MinWidth + 20;
                if (width < 50) width = 50;
                var height = componentSizeLimt.MinHeight + 20;
                if (height < 50) height = 50;

                this.Model.DisplaySettings.Position.Width = width;
                this.Model.DisplaySettings.Position.Height = height;
            }

            base.OK();
        }

        protected override object LocateItem(Locating.TabItemLocationFrame locationFrame)
        {
            // The indices follow the Items order from the constructor: 0 normal, 1 indicator, 2
            // tag, 3 graph property, 4 display settings. Any other frame goes to the base.
            if (locationFrame == MoveLocationTable.MovePartNormalInfo)
            {
                return this.Items[0];
            }
            if (locationFrame == MoveLocationTable.IndicatorProperty)
            {
                return this.Items[1];
            }
            if (locationFrame == MoveLocationTable.TagProperty)
            {
                return this.Items[2];
            }
            if (locationFrame == MoveLocationTable.GraphProperty)
            {
                return this.Items[3];
            }
            if (locationFrame == MoveLocationTable.DisplaySettings)
            {
                return this.Items[4];
            }
            return base.LocateItem(locationFrame);
        }

        public void Handle(TagStatusCountChangedMessage message)
		{
            var tagViewModel = this.TagViewModel;
            // The message is dropped when there is no tag tab.
            if (tagViewModel == null) return;

            tagViewModel.Handle(message);
        }

        #endregion
    }
}
