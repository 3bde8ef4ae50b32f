/*
 * Provides a shared tool that builds sliding component models and prepares their setting view
 * model around the display of the settings. The SlidingType held on the tool is copied into each
 * new model when CreateModel runs. Graph height and width initialisation is switched on before the
 * settings are shown and switched off again after they are shown.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class SlidingTool : SettingFirstCreateComponentTool<Sliding>
	{
		private static SlidingTool _instance;

		/// <summary>
		/// Sliding variant given to every model created afterwards, so it must be set before the
		/// tool creates a model.
		/// </summary>
		public SlidingType SlidingType
		{
			get;
			set;
		}

		public static SlidingTool Instance
		{
			get
			{
				if (SlidingTool._instance == null)
				{
					SlidingTool._instance = new SlidingTool();
				}
				return SlidingTool._instance;
			}
		}

		protected override IGraphic CreateModel()
		{
			SlidingInfo slidingInfo = SlidingInfo.CreateAsChild(this.GenerateComponentId(typeof(SlidingInfo)));
			slidingInfo.SlidingGenera.Type = this.SlidingType;
			return slidingInfo;
		}

		protected override void BeforeShowSetting(object viewModel)
		{
			base.BeforeShowSetting(viewModel);
			// Both hooks require a SlidingViewModel, and a null argument or any other type throws
			// ArgumentNullException.
			SlidingViewModel slidingViewModel = viewModel as SlidingViewModel;
			if (slidingViewModel == null)
			{
				throw new ArgumentNullException("SlidingViewModel");
			}
			slidingViewModel.InitGraphHeightAndWidthIsEnabled = true;
			// The default graphs for the background and the bar are set up while size
			// initialisation is enabled by the line above.
			slidingViewModel.BackgroundGraphViewModel.InitDefaultGraph("SlidingBackground");
			slidingViewModel.SliderGraphViewModel.InitDefaultGraph("SlidingBar");
		}

		protected override void AfterShowSetting(object viewModel)
		{
			base.AfterShowSetting(viewModel);
			SlidingViewModel slidingViewModel = viewModel as SlidingViewModel;
			if (slidingViewModel == null)
			{
				throw new ArgumentNullException("SlidingViewModel");
			}
			slidingViewModel.InitGraphHeightAndWidthIsEnabled = false;
		}
	}
}
