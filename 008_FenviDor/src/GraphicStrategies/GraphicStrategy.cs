/*
 * Maps a graphic model's exact runtime type to a shared strategy object that turns the model into
 * tagged pictures. A static table, filled once in the static constructor, holds one provider
 * instance for each supported model type. FindStrategy returns null for an unknown type, while
 * GetStrategy throws. Subclasses use SelectGraphicElements to expand child models through the same
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;
using Torvoto;
using FenviDor;
namespace GraphicStrategies
{
    abstract class GraphicStrategy
    {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a registered model type finds no entry.
        /// </summary>
        static readonly Dictionary<Type, GraphicStrategy> Strategies;

        [NotNull]
        public abstract IEnumerable<PictureTagging.TaggedPicture>
            GetGraphicElements([NotNull] IGraphicModel graphic, double p1 = 1d, double p2 = 1d);

        [CanBeNull]
        public static GraphicStrategy FindStrategy([NotNull] IGraphicModel graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var type = graphic.GetType();
            // Returns null rather than throwing, so callers can skip models that have no strategy.
            if (!Strategies.ContainsKey(type)) return null;
            return Strategies[type];
        }

        [NotNull]
        public static GraphicStrategy GetStrategy([NotNull] IGraphicModel graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var type = graphic.GetType();
            if (!Strategies.ContainsKey(type))
                throw new InvalidOperationException("UniquePictureStrategy of {0} is not supported.".FormatWith(type));
            return Strategies[type];
        }

        static GraphicStrategy()
        {
            Strategies = new Dictionary<Type, GraphicStrategy>
                         {
                             {typeof (FenviDor.Hmi.Models.Window.HmiWindowModel), new WindowGraphics.WindowGraphicsProvider()},
                             {typeof (FenviDor.Hmi.Models.Components.GroupGraphicModel), new GroupGraphics.GroupGraphicProvider()},
                             {typeof (FenviDor.Hmi.Models.Components.Graphicses.StaticPicture.StaticPictureModel), new StaticPictures.StaticPictureProvider()},
                         };
        }

        [NotNull]
        protected IEnumerable<PictureTagging.TaggedPicture>
            SelectGraphicElements(IEnumerable<IGraphicModel> graphicModels, double scaleX, double scaleY)
        {
            // Models without a strategy are dropped, and each remaining model's pictures are
            // concatenated in input order. The query is lazy, so no strategy runs until the result
            // is enumerated.
            return graphicModels
                .Select(orderedGraphic => new
                {
                    orderedGraphic,
                    strategy = FindStrategy(orderedGraphic)
                })
                .Where(a => a.strategy != null)
                .SelectMany(a => a.strategy.GetGraphicElements(a.orderedGraphic, scaleX, scaleY),
                            (a, graphic) => graphic);
        }
    }
}
