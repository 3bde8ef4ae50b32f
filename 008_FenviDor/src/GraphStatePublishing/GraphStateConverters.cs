/*
 * Converts graphic models into publishable graph-state items and pulls static picture images out
 * of a GraphStatusInfo. ToGraphStateItem records the graph's size and starts ToLibFrm at a zero
 * offset, using the graph size as the parent size. ToLibFrm gets a layout from the builder, scales
 * it from that parent size to the published size, and wraps each built pair in a LibFrmItem.
 * GetPublishImages is separate and only reads static pictures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Graphicses;
using FenviDor.HMI;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using GraphicBuilders;
using GraphicParts;
using GraphicsLayout;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace GraphStatePublishing
{
   internal static class GraphStateConverters
   {
      public static GStateItm ToGraphStateItem(this IGraphicModel model, GraphModel graph, IBuildContext context,
                                               Size psize, GraphStateModel stateModel, IGraphicElementBuilder builder)
      {
         // Convert.ToUInt16 throws OverflowException when the graph width or height is negative or
         // above 65535.
         return new GStateItm
         {
            _wd = Convert.ToUInt16(graph.Width),
            _ht = Convert.ToUInt16(graph.Height),
            _gCmps = model.ToLibFrm(new Vector(), new Size(graph.Width, graph.Height), psize,
                                    stateModel, context, builder),
         };
      }

      /// <summary>
      /// The scale factors are published size divided by parent size. For example, a 800x600 graph
      /// published at 400x300 gives 0.5 on both axes. A zero parent dimension yields an infinite or
      /// NaN scale, because double division does not throw.
      /// </summary>
      private static TCmpLibFrm ToLibFrm(this IGraphicModel model, Vector parentOffset, Size parentSize, Size psize,
                                         GraphStateModel stateModel, IBuildContext context, IGraphicElementBuilder builder)
      {
         ISwitchPartLayout layout = builder.CreateElement(model);
         double scaleX = psize.Width / parentSize.Width;
         double scaleY = psize.Height / parentSize.Height;
         var publish = layout.Build(parentOffset, scaleX, scaleY, stateModel, context);
         var libFrm = new TCmpLibFrm();
         // Each tuple from Build becomes one LibFrmItem, in the order Build yields them. Both
         // tuple parts are passed through unchanged.
         foreach (var it in publish) {
            libFrm.Items.Add(new LibFrmItem<StructBase>(it.Item1, it.Item2));
         }
         return libFrm;
      }

      public static IEnumerable<Tuple<Rect, byte[]>> GetPublishImages(this GraphStatusInfo obj)
      {
         var offset = new Vector { X = 0, Y = 0 };
         // The query is deferred, so Graphicses is only read when the caller enumerates it. Items
         // other than StaticPictureInfo are skipped. Each remaining item yields its normal-state
         // position as a WPF rect with a zero offset, paired with its image bytes.
         return obj.Graphicses.OfType<StaticPictureInfo>().Select(info =>
            new Tuple<Rect, byte[]>(PositionExtensions.GetWpfRect(info.NormalInfo.Position, offset), info.NormalInfo.ImageData));
      }
   }
}
