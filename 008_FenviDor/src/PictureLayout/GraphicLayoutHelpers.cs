/*
 * Produces layout data for a graphic model: its static pictures as rectangle and image-byte pairs,
 * and a GraphLayout with the model size and its part points. BuildGraphLayout passes the model
 * size and the whole size to CollectPartPoints. That method has the provider factory create a
 * point source, converts it to graph infos scaled by the whole-to-model ratios, and wraps each
 * info in a PointEntry. Both paths use a zero offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace PictureLayout
{
    internal static class GraphicLayoutHelpers
    {
        /// <summary>
        /// 返回静态图片信息
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static IEnumerable<Tuple<Rect, byte[]>> GetStaticPictures(this object container)
        {
            Vector offset = new Vector();
            // Only StaticPictureInfo elements are taken; any other graphic is skipped. The offset
            // is the zero vector, so positions pass through unchanged.
            return ((IEnumerable<IGraphic>)((GraphicContainerBase<FenviDor.HMI.GraphStatusInfo>)container).Graphicses).OfType<StaticPictureInfo>().Select(info => new Tuple<Rect, byte[]>(LocationCalculator.Offset(info.NormalInfo.Position, offset), info.NormalInfo.ImageData));
        }

        public static GraphLayout BuildGraphLayout(this object sender, object graphModel, object context, Size whole, object graphStateModel, object providerFactory)
        {
            Vector offset = new Vector();
            var model = (GraphModel)graphModel;
            return new GraphLayout
            {
                Width = Convert.ToUInt16(model.Width),
                Height = Convert.ToUInt16(model.Height),
                PartPoints = CollectPartPoints(sender, offset, new Size(model.Width, model.Height), whole, graphStateModel, context, providerFactory)
            };
        }

        private static PartPointList CollectPartPoints(this object sender, Vector offset, Size only, Size whole, object graphStateModel, object context, object providerFactory)
        {
            var pointSource = ((GraphProviderFactory)providerFactory).CreatePointSource((FenviDor.Hmi.Components.IGraphicModel)sender);
            // With a model 400 wide inside a whole 800 wide, widthRatio is 2; a zero model width
            // gives an infinite or NaN ratio.
            var widthRatio = whole.Width / only.Width;
            var heightRatio = whole.Height / only.Height;
            var hmiInfos = pointSource.ToGraphInfos(offset, widthRatio, heightRatio, (GraphStateModel)graphStateModel, (ServiceContext)context);
            var result = new PartPointList();
            foreach (var hmiInfo in hmiInfos)
            {
                // Item1 and Item2 of each info form one entry, and entries keep the order of the
                // source.
                result.GetItems().Add(new PointEntry<GeometryElement>(hmiInfo.Item1, hmiInfo.Item2));
            }
            return result;
        }
    }
}
