/*
 * Maps each graphic object to one shared strategy instance that turns it into (GraphicsType,
 * IGraphParamGenerator) pairs. Callers first call ForGraphic, which picks a strategy by the
 * object's runtime type. They then call CreateParamGenerators with an offset and a GraphStateInfo.
 * Container strategies pass their children to CreateChildParamGenerators, which goes back through
 * ForGraphic for each child. It merges the children's pairs into one sequence, so a tree of nested
 * graphics becomes a single flat list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGraphParams;
using EllipseGraphParams;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;
using GraphParams.Sector;
using GraphParams.SectorRing;
using GraphStateGenerators;
using GroupGalleryStrategies;
using LineParams;
using PolygonParams;
using RectangleGenerators;
using StatusGalleryStrategies;
using SwitchGraphGallery;

namespace GalleryStrategies
{
    /// <summary>
    /// 策略：图形所在图层的绘图集生成器。
    /// 要求：此类为抽象类，根据具体的图形类型，派生的类生成各种图形类型的绘图集。
    /// </summary>
    internal abstract class GraphicParamStrategy
    {
        /// <summary>
        /// Each registered type has one instance, built once and reused by every lookup. Any field
        /// a derived strategy holds is therefore shared by all graphics of that type. Keys are
        /// exact classes, so supporting a new graphic type needs a new entry here.
        /// </summary>
        private static readonly Dictionary<Type, GraphicParamStrategy> Strategies = new Dictionary
            <Type, GraphicParamStrategy>
        {
            {typeof(GraphStatusInfo), new StatusGraphStrategy()},
            {typeof(GroupGraphicInfo), new GroupGraphStrategy()},
            {typeof(LineInfo), new LineParamSource()},
            {typeof(PolyLineInfo), new PolyLineParamGenerator()},
            {typeof(RectangleInfo), new RectangleParamGenerator()},
            {typeof(PolygonInfo), new PolygonParamSource()},
            {typeof(EllipseInfo), new EllipseGraphParamProvider()},
            {typeof(ArcInfo), new ArcGraphParamProvider()},
            {typeof(SectorInfo), new SectorGraphParamProvider()},
            {typeof(SectorRingInfo), new SectorRingGraphParamProvider()},
            {typeof(StaticPictureInfo), new SwitchParamProvider()}
        };

        /// <summary>
        /// 获取绘图集策略实现。
        /// </summary>
        /// <param name="graphics"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static GraphicParamStrategy ForGraphic(object graphics)
        {
            if (graphics == null) throw new ArgumentNullException(nameof(graphics));

            GraphicParamStrategy strategy;
            // GetType returns the exact runtime class, so an object of a subclass of a registered
            // type, such as LineInfo, finds no entry and reaches the exception below.
            if (Strategies.TryGetValue(graphics.GetType(), out strategy)) return strategy;

            throw new InvalidOperationException("未知的图形【" + graphics + "】。");
        }

        /// <summary>
        /// 获取绘图集参数生成器。
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="offset"></param>
        /// <param name="stateInfo"></param>
        /// <returns></returns>
        public abstract IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset,
            GraphStateInfo stateInfo);

        /// <summary>
        /// 获取子项的绘图集参数生成器。
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="offset"></param>
        /// <param name="stateInfo"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateChildParamGenerators(IEnumerable<IGraphic> graphics, Vector offset,
            GraphStateInfo stateInfo)
        {
            // The query is lazy, so ForGraphic runs only when the result is enumerated. An unknown
            // child type therefore throws during enumeration, not when this method returns. Every
            // child gets the same offset and state info.
            return graphics
                .Select(graphic => new
                {
                    graphics = graphic,
                    galleryDataStrategy = ForGraphic(graphic)
                })
                .SelectMany(t => t.galleryDataStrategy.CreateParamGenerators(t.graphics, offset, stateInfo));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected TGraphic CastGraphic<TGraphic>(IGraphic graphic) where TGraphic : class
        {
            if (graphic == null) throw new ArgumentNullException(nameof(graphic));

            // The as cast yields null for an object of another type. The null check below turns
            // that into an exception, so a derived strategy never goes on with a null graphic.
            var g = graphic as TGraphic;
            if (g == null) throw new ArgumentNullException("cannot convert to " + typeof(TGraphic));

            return g;
        }
    }
}
