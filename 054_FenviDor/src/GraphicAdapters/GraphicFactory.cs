/*
 * Chooses and builds the adapter for a graphics DTO by looking up its exact runtime type in a
 * fixed table of eleven creators. Container adapters built here call back into GetGraphic for
 * their children, so the factory and GraphicContainerAdapter together turn a DTO tree into an
 * adapter tree. A DTO type without an entry stops that whole construction with an exception.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.ComponentLibrary;
using FenviDor.GraphicsDesign;
using FenviDor.HMI;

namespace FenviDor.GraphicAdapters
{
    internal static class GraphicFactory
    {
        /// <summary>
        ///   适合器工厂字典
        /// </summary>
        private static readonly Dictionary<Type, Func<GraphicsBaseDto, IGraphicGeometry>> AdapterCreators =
            new Dictionary<Type, Func<GraphicsBaseDto, IGraphicGeometry>>
            {
                {typeof(GraphStatusInfoDto), dto => new GraphStatusGraphicAdapter((GraphStatusInfoDto) dto)},
                {typeof(GroupGraphicsInfoDto), dto => new GroupGraphicAdapter((GroupGraphicsInfoDto) dto)},
                {typeof(ArcInfoDto), dto => new CommonGraphicAdapter((ArcInfoDto) dto)},
                {typeof(EllipseInfoDto), dto => new CommonGraphicAdapter((EllipseInfoDto) dto)},
                {typeof(LineInfoDto), dto => new CommonGraphicAdapter((LineInfoDto) dto)},
                {typeof(PolygonInfoDto), dto => new CommonGraphicAdapter((PolygonInfoDto) dto)},
                {typeof(PolyLineInfoDto), dto => new CommonGraphicAdapter((PolyLineInfoDto) dto)},
                {typeof(RectangleInfoDto), dto => new CommonGraphicAdapter((RectangleInfoDto) dto)},
                {typeof(SectorInfoDto), dto => new CommonGraphicAdapter((SectorInfoDto) dto)},
                {typeof(SectorRingInfoDto), dto => new CommonGraphicAdapter((SectorRingInfoDto) dto)},
                {typeof(StaticPictureInfoDto), dto => new CommonGraphicAdapter((StaticPictureInfoDto) dto)}
            };

        /// <summary>
        ///   从 Dto 获得图形
        /// </summary>
        /// <param name="graphicDto">图形 Dto</param>
        /// <returns>FenviDor.GraphicsDesign.IGraphic</returns>
        [NotNull]
        public static IGraphicGeometry GetGraphic([NotNull] GraphicsBaseDto graphicDto)
        {
            if (graphicDto == null)
            {
                throw new ArgumentNullException("graphicDto");
            }

            Func<GraphicsBaseDto, IGraphicGeometry> func;
            var graphicsBaseDtoType = graphicDto.GetType();
            // GetType gives the runtime type, so a ComponentGraphicsInfoDto inside a group's
            // Graphicses, for example, has no entry and lands in this branch.
            if (!AdapterCreators.TryGetValue(graphicsBaseDtoType, out func))
            {
                throw new InvalidOperationException(
                    "The graphic adapter has not registered yet. The dto Type is " + graphicsBaseDtoType.AssemblyQualifiedName);
            }

            return func(graphicDto);
        }
    }
}
