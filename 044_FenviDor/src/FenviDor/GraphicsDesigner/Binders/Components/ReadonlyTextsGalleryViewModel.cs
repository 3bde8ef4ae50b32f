/*
 * Abstract base that adds one disposable gallery to the multi-text read-only view model.
 * Subclasses set Gallery through the protected setter. The setter disposes the previous gallery,
 * stores the new one and raises a change notice. Dispose releases the current gallery and then the
 * base.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using System;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	public abstract class ReadonlyTextsGalleryViewModel<TView, TModel> : ReadonlyTextsViewModel<TView, TModel>
		where TView : FrameworkElement
		where TModel : class
	{
		#region Fields

		/// <summary>
		/// This field holds the only reference to the current gallery, and the view model disposes
		/// it.
		/// </summary>
		private GalleryBase m_gallery;

		#endregion

		#region Properties

		[CanBeNull]
		public GalleryBase Gallery
		{
			get { return m_gallery; }
			protected set
			{
				// Null is accepted in both places: the old gallery, if any, is released and no
				// gallery is left.
				if (m_gallery != null)
				{
					m_gallery.Dispose();
				}

				m_gallery = value;
				NotifyOfPropertyChange(() => Gallery);
			}
		}

		#endregion

		#region Ctor

		protected ReadonlyTextsGalleryViewModel([NotNull] TView view, [NotNull] TModel model)
			: base(view, model)
		{
			if (view == null) throw new ArgumentNullException("view");
		}

		#endregion

		#region Overrides of ReadonlyTextsViewModel<TView,TModel>

		/// <inheritdoc />
		public override void Dispose()
		{
			// The field is not cleared here, so Gallery still returns the disposed instance
			// afterwards.
			if (Gallery != null)
			{
				Gallery.Dispose();
			}

			base.Dispose();
		}

		#endregion
	}
}
