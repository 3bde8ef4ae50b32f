/*
 * View model for a sliding shape. The constructor wraps the model's background and slider graphs
 * in gallery infos fixed at status 0, binds itself, and applies the view's template. If the
 * template has a scale, its parameter is then bound to the model's scale settings. Each gallery
 * setter disposes the info it replaces before storing the new one and raising change notification.
 * Dispose releases both infos before the base. The static helpers cast their object arguments to
 * concrete types, so a wrong type throws InvalidCastException.
 */
namespace SlidingBinding {
	using FenviDor.GraphicsDesigner.Binders;
	using FenviDor.GraphicsDesigner.Binders.Components;
	using FenviDor.GraphicsDesigner.Binders.Gallery;
	using FenviDor.GraphicsDesigner.Presentation.Shapes;
	using FenviDor.Components.Parts;
	using FenviDor.Components.Parts.SlidingPart;
	using System.Windows;
	internal class SlidingViewModel2 : FenviDor.GraphicsDesigner.Binders.Components.ViewModelBase<FenviDor.GraphicsDesigner.Presentation.Shapes.Sliding, FenviDor.Components.Parts.SlidingPart.SlidingInfo>
	{
		/// <summary>
		/// Stored as object; the property getter casts it back to GraphPropertyGalleryInfo.
		/// </summary>
		private object backgroundGalleryInfo;

		public GraphPropertyGalleryInfo BackgroundGalleryInfo
		{
			get
			{
				return (GraphPropertyGalleryInfo)backgroundGalleryInfo;
			}
			set
			{
				// The previous info is disposed before it is replaced. The first assignment, made
				// in the constructor, finds null and skips this step.
				if (backgroundGalleryInfo != null)
				{
					DisposeInfo(backgroundGalleryInfo);
				}
				backgroundGalleryInfo = value;
				NotifyOfPropertyChange(() => BackgroundGalleryInfo);
			}
		}

		public GraphPropertyGalleryInfo SliderGalleryInfo
		{
			get
			{
				return (GraphPropertyGalleryInfo)sliderGalleryInfo;
			}
			set
			{
				if (sliderGalleryInfo != null)
				{
					DisposeInfo(sliderGalleryInfo);
				}
				sliderGalleryInfo = value;
				NotifyOfPropertyChange(() => SliderGalleryInfo);
			}
		}

		private readonly object primaryBinding;
		private readonly object secondaryBinding;
		/// <summary>
		/// Backing field for SliderGalleryInfo. It follows the same dispose-on-replace rule as the
		/// background field.
		/// </summary>
		private object sliderGalleryInfo;

		public SlidingViewModel2(Sliding view, SlidingInfo model, FenviDor.HMI.GraphLibInfo graphLib)
			: base(view, model)
		{
			// Background and slider are drawn from their graphs in their own chosen states.
			BackgroundGalleryInfo = new GraphPropertyGalleryInfo((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfo)GetBackgroundGraph(model), graphLib,
				FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);
			// Uses the same fixed status and flag as the background, but takes its graph from the
			// model's SliderGraph.
			SliderGalleryInfo = new GraphPropertyGalleryInfo((FenviDor.Components.Parts.SwitchPart.GraphPropertyInfo)GetSliderGraph(model), graphLib,
				FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);

			// The keyed style is set first, so the scale bound below is the one of its template.
			BindViewModel(this);
			// The scale is part of the template: it exists once the template is applied, and shows
			// the sliding's scale settings.
			ApplyElementTemplate(view);
			var scale = GetScale(view);
			// If the view has no scale once its template is applied, the scale binding is skipped.
			if (scale != null)
			{
				BindScaleParameter(GetScaleParameter(scale), GetScalePropertyInfo(GetSlidingScale(model)));
			}
		}

		protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.SlidingStyleKey;
		}

		/// <summary>
		/// The gallery infos are released before the base view model. Either one may be null and is
		/// then skipped.
		/// </summary>
		public override void Dispose()
		{
			if (BackgroundGalleryInfo != null)
			{
				BackgroundGalleryInfo.Dispose();
			}
			if (SliderGalleryInfo != null)
			{
				SliderGalleryInfo.Dispose();
			}
			base.Dispose();
		}
		/// <summary>
		/// Casts to DisposableInfo, so it only accepts objects of that type.
		/// </summary>
		internal static void DisposeInfo(object a)
		{
			((Torvoto.Model.DisposableInfo)a).Dispose();
		}

		internal static object GetBackgroundGraph(object a)
		{
			return ((FenviDor.Components.Parts.SlidingPart.SlidingInfo)a).BackgroundGraph;
		}

		internal static object GetSliderGraph(object a)
		{
			return ((FenviDor.Components.Parts.SlidingPart.SlidingInfo)a).SliderGraph;
		}

		internal static bool ApplyElementTemplate(object a)
		{
			return ((System.Windows.FrameworkElement)a).ApplyTemplate();
		}

		internal static object GetScale(object a)
		{
			return ((FenviDor.GraphicsDesigner.Presentation.Shapes.Sliding)a).Scale;
		}

		internal static object GetScaleParameter(object a)
		{
			return ((FenviDor.GraphicsDesigner.Presentation.Shapes.Scale)a).ScaleParameter;
		}

		internal static object GetSlidingScale(object a)
		{
			return ((FenviDor.Components.Parts.SlidingPart.SlidingInfo)a).SlidingScale;
		}

		internal static object GetScalePropertyInfo(object a)
		{
			return ((FenviDor.Components.Parts.SlidingPart.SlidingScaleInfo)a).ScalePropertyInfo;
		}

		internal static void BindScaleParameter(object a, object b)
		{
			FenviDor.GraphicsDesigner.Binders.ScaleParameterBinder.Bind((FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleParameter)a, (FenviDor.Components.Parts.ScalePropertyInfo)b);
		}

		/// <summary>
		/// Calls Bind on the view model passed in. The constructor passes itself.
		/// </summary>
		internal static void BindViewModel(object a)
		{
			((SlidingViewModel2)a).Bind();
		}
	}
}
