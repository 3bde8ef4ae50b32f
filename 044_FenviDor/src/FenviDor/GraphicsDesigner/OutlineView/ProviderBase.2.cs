/*
 * Exposes the graphic visual for one design item as an observable Visual property. The constructor
 * looks up any existing graphic through the graphics provider service. It then follows that
 * service's add and remove events, so Visual tracks the item's graphic and may be null.
 */
using System;
using System.Linq.Expressions;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;
using ContinuousLinq.Reactive;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    public abstract class ProviderBase : ReactiveObject
    {
        private readonly DesignItem _designItem;

        private IVisual _visual;

        protected ProviderBase([NotNull]DesignItem designItem)
        {
            // Fails at once, before any service lookup or event subscription uses the item.
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            _designItem = designItem;
            var graphicsProviderService = designItem.Services.GetGraphicsProvider();
            var graph = graphicsProviderService.GetGraphic(designItem);
            if (graph != null)
            {
                Visual = IoC.Resolve<IVisualFactory>().TryGetVisual(graph);
            }

            // Each handler acts only when the event's design item matches the one this provider
            // was built for.
            graphicsProviderService.GraphicAdded += (s, e) =>
            {
                if (e.DesignItem == _designItem)
                {
                    Visual = IoC.Resolve<IVisualFactory>().TryGetVisual(e.Graphic);
                }
            };

            graphicsProviderService.GraphicRemoved += (s, e) =>
            {
                if (e.DesignItem == _designItem)
                {
                    Visual = null;
                }
            };
        }

        [CanBeNull]
        public IVisual Visual
        {
            get { return _visual; }
            private set
            {
                // An unchanged value, such as a remove while already null, raises no change
                // notification.
                if (value == _visual)
                {
                    return;
                }

                _visual = value;
                OnPropertyChanged(() => Visual);
            }
        }
    }
}
