/*
 * Exposes the static-picture images of a GraphStatusInfo as rectangle/byte-array pairs through an
 * extension method that hands the work to GraphStateConverters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.HMI;
using GraphStatePublishing;
using Rect = System.Windows.Rect;

namespace FenviDor.Build.ModelExtensions
{
   public static class GraphStatusInfoPublishExtension
   {
      public static IEnumerable<Tuple<Rect, byte[]>> GetImagesPublish(this GraphStatusInfo obj)
      {
         return GraphStateConverters.GetPublishImages(obj);
      }
   }
}
