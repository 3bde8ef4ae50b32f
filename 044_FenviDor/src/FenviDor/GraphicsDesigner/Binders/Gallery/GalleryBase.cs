/*
 * Holds a gallery parameter object for derived gallery types and raises a property-change
 * notification whenever a different instance is assigned.
 */
using System.Linq.Expressions;
using System.Windows;
using Torvoto.Annotations;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;
using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.Binders.Gallery
{
	public abstract class GalleryBase : DisposableInfo
	{
		private GalleryParam _galleryParam;

		public GalleryParam GalleryParam
		{
			get { return _galleryParam; }
			protected set
			{
				// Compares by reference, so assigning the same instance again raises no
				// notification.
				if (ReferenceEquals(_galleryParam, value)) return;
				_galleryParam = value;
				NotifyOfPropertyChange(() => GalleryParam);
			}
		}

		protected GalleryBase()
		{
		}
	}
}
