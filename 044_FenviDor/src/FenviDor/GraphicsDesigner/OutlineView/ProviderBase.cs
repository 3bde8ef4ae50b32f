/*
 * Ties a design item to a Visual and keeps that property in step with the graphic the item's
 * graphics provider holds for it, raising a change notification on each change. The constructor
 * first resolves a visual for any graphic that already exists, then subscribes to the provider's
 * added and removed events so later changes update Visual.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;
using ContinuousLinq.Reactive;
using Torvoto.Infrastructure;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.OutlineView
{
	public abstract class ProviderBase : ReactiveObject
	{
		private readonly DesignItem designItem;

		private IVisual visual;

		[CanBeNull]
		public IVisual Visual {
			get { return this.visual; }
			private set {
				// Skipping equal values avoids redundant notifications; for example, setting null
				// when Visual is already null raises nothing.
				if (value == this.visual)
					return;
				this.visual = value;
				this.OnPropertyChanged(() => this.Visual);
			}
		}

		protected ProviderBase([NotNull] DesignItem designItem)
		{
			// The check comes before designItem.Services is read.
			if (designItem == null) {
				throw new ArgumentNullException("designItem");
			}
			this.designItem = designItem;
			ServiceContainer services = designItem.Services;
			IGraphicsProvider graphicsProvider = services.GetGraphicsProvider();
			IGraphic graphic = graphicsProvider.GetGraphic(designItem);
			if (graphic != null) {
				this.Visual = IoC.Resolve<IVisualFactory>().TryGetVisual(graphic);
			}
			graphicsProvider.GraphicAdded += delegate(object sender, GraphicDesignItemEventArgs e) {
				// Events for other design items are ignored; only this provider's own item changes
				// Visual.
				if (e.DesignItem == this.designItem) {
					this.Visual = IoC.Resolve<IVisualFactory>().TryGetVisual(e.Graphic);
				}
			};
			graphicsProvider.GraphicRemoved += delegate(object sender, GraphicDesignItemEventArgs e) {
				if (e.DesignItem == this.designItem) {
					// When the graphic is removed, Visual is cleared back to null.
					this.Visual = null;
				}
			};
		}
	}
}
