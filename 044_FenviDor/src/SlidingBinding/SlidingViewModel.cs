/*
 * View model for a sliding shape that holds two gallery-info objects, one for the background and
 * one for the slider. Each setter disposes the object it held before storing the new one and
 * raising a change notification. Dispose releases any object still held before running the base
 * cleanup.
 */
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.GraphicsDesigner.Binders.Gallery;

namespace SlidingBinding
{
	internal class SlidingViewModel : ViewModelBase<Sliding, SlidingInfo>
	{
		private object _backgroundGalleryInfo;
		private object _sliderGalleryInfo;

		public GraphPropertyGalleryInfo BackgroundGalleryInfo
		{
			get
			{
				return (GraphPropertyGalleryInfo) ((object) this._backgroundGalleryInfo);
			}
			set
			{
				// Assigning a new gallery info disposes the previous one, so callers must not keep
				// using an object once it has been replaced; assigning null only clears it.
				if (this._backgroundGalleryInfo != null)
				{
                    ((DisposableInfo)((object)this._backgroundGalleryInfo)).Dispose();
				}
				this._backgroundGalleryInfo = (object) value;
				// The property is named through an expression tree rather than a string literal.
				this.NotifyOfPropertyChange<GraphPropertyGalleryInfo>((System.Linq.Expressions.Expression<System.Func<GraphPropertyGalleryInfo>>)(() => this.BackgroundGalleryInfo));
			}
		}

		public GraphPropertyGalleryInfo SliderGalleryInfo
		{
			get
			{
				return (GraphPropertyGalleryInfo) ((object) this._sliderGalleryInfo);
			}
			set
			{
				if (this._sliderGalleryInfo != null)
				{
					((DisposableInfo)((object)this._sliderGalleryInfo)).Dispose();
				}
				this._sliderGalleryInfo = (object) value;
				this.NotifyOfPropertyChange<GraphPropertyGalleryInfo>((System.Linq.Expressions.Expression<System.Func<GraphPropertyGalleryInfo>>)(() => this.SliderGalleryInfo));
			}
		}

		private readonly object _context;
		private readonly object _library;

		protected override System.Windows.ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.SlidingStyleKey;
		}

		/// <summary>
		/// Disposes each gallery info that is set, then calls the base Dispose.
		/// </summary>
		public override void Dispose()
		{
			if ((object) this.BackgroundGalleryInfo != null)
			{
				((DisposableInfo) ((object) this.BackgroundGalleryInfo)).Dispose();
			}
			if ((object) SliderGalleryInfo != null)
			{
                ((DisposableInfo)((object)this.SliderGalleryInfo)).Dispose();
			}
			base.Dispose();
		}
	}
}
