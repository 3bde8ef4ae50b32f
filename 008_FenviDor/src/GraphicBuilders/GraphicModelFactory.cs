/*
 * Maps each graphic model's GraphicType to a creator delegate that wraps the model in a layout
 * builder, and turns a sequence of models into flat struct entries. The factory starts with an
 * empty table, which RegisterDefaults and Register must fill before CreateElement can succeed.
 * FeatchStructs gathers the shared offset, scales, colour state and build context into one
 * BuildArguments object. It asks the factory for a builder per model and concatenates each
 * builder's Build output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.Hmi.Models.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using FenviDor.Hmi.Models.Components.Graphicses.Line;
using FenviDor.Hmi.Models.Components.Graphicses.PolyLine;
using FenviDor.Hmi.Models.Components.Graphicses.Polygon;
using FenviDor.Hmi.Models.Components.Graphicses.Sector;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using ArcStructures;
using BuildContexts;
using EllipseStructures;
using GraphicParts;
using GroupGraphics;
using LineGraphics;
using PolyLineBuilders;
using PolygonBuilders;
using RectangleDrawing;
using SectorDrawing;
using StatusGraphics;

namespace GraphicBuilders
{
    internal class GraphicModelFactory : IGraphicElementBuilder
    {

        /// <summary>
        /// One creator per GraphicType, added only through Register or RegisterDefaults.
        /// </summary>
        private readonly Dictionary<GraphicType, Func<IGraphicModel, ISwitchPartLayout>> _creators;

        /// <summary>
        /// 输出模型类型到配置创建类型
        /// </summary>
        public ISwitchPartLayout CreateElement(IGraphicModel graphic)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }

            GraphicType type = graphic.GraphicType;
            // An unregistered type fails here with InvalidOperationException rather than a
            // KeyNotFoundException from the indexer below.
            if (!_creators.ContainsKey(type))
            {
                throw new InvalidOperationException("The graphic of type:" + type + "is not supported.");
            }

            // Each creator casts the model to one concrete model class, so a model whose
            // GraphicType disagrees with its class throws InvalidCastException here.
            return _creators[type](graphic);
        }

        public void Register([NotNull]GraphicType type, [NotNull]Func<IGraphicModel, ISwitchPartLayout> creator)
        {
            // The NotNull annotations only inform tools, so null is still checked at run time.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // Dictionary.Add throws ArgumentException if the type is already present, including
            // types added by RegisterDefaults.
            _creators.Add(type, creator);
        }

        public void RegisterDefaults()
        {
            // Group and status builders receive this factory so their nested graphics go through
            // the same table; calling RegisterDefaults twice throws on this first duplicate.
            _creators.Add(GraphicTypes.Group,p=>new GroupGraphicBuilder((GroupGraphicModel)p,this));
            _creators.Add(GraphicTypes.GraphStatus, p => new StatusGraphicBuilder((GraphStatusModel)p, this));
            _creators.Add(GraphicTypes.Line,model=>new LineGraphicBuilder((LineModel) model));
            _creators.Add(GraphicTypes.PolyLine, model => new PolyLineStructProvider((PolyLineModel)model));
            _creators.Add(GraphicTypes.Rectangle, model => new RectangleRenderer((RectangleModel)model));
            _creators.Add(GraphicTypes.Polygon, model => new PolygonStructProvider((PolygonModel)model));

            _creators.Add(GraphicTypes.Ellipse, model => new EllipseStructBuilder((EllipseModel)model));
            _creators.Add(GraphicTypes.Arc, model => new ArcStructBuilder((ArcModel)model));
            _creators.Add(GraphicTypes.Sector, model => new SectorRenderer((SectorModel)model));
            _creators.Add(GraphicTypes.SectorRing, model => new SectorRingExport.SectorRingBuilder((SectorRingModel)model));
            _creators.Add(GraphicTypes.StaticPicture, model => new StaticPictureExport.StaticPictureBuilder((StaticPictureModel)model));
        }
        public GraphicModelFactory()
        {
            // Empty until registration, so CreateElement throws for every type at first.
            _creators = new Dictionary<GraphicType, Func<IGraphicModel, ISwitchPartLayout>>();
        }

        /// <summary>
        /// Builds the structs of each graphic in turn, through the layout builder the factory gives
        /// for it.
        /// </summary>
        public static IEnumerable<Tuple<uint, StructBase>> FeatchStructs([NotNull]IEnumerable<IGraphicModel> graphics, Vector offset,
            double scaleX, double scaleY, GraphStateModel extendedColor, IBuildContext buildContext, [NotNull]IGraphicElementBuilder factory)
        {
            var arguments = new BuildArguments { offset = offset, scaleX = scaleX, scaleY = scaleY, extendedColor = extendedColor, buildContext = buildContext };
            // Evaluation is deferred: no builder is created until the result is enumerated, and
            // each enumeration creates the builders again. Output keeps input order, with all
            // entries of one graphic before the next graphic's.
            return graphics.Select(factory.CreateElement).SelectMany(arguments.BuildEntries);
        }

        /// <summary>
        /// Captures the shared arguments so BuildEntries can be handed to SelectMany as a method
        /// group.
        /// </summary>
        private sealed class BuildArguments
        {
            public Vector offset;
            public double scaleX;
            public double scaleY;
            public GraphStateModel extendedColor;
            public IBuildContext buildContext;

            public IEnumerable<Tuple<uint, StructBase>> BuildEntries(ISwitchPartLayout provider)
            {
                // Every builder receives the same offset, scales, colour state and context.
                return provider.Build(offset, scaleX, scaleY, extendedColor, buildContext);

            }
        }
    }
}
