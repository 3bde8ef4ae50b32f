/*
 * Builds a graph library form from the graphs the macro manager reports as used. Each used graph
 * key becomes one numbered item holding the graph states built for it, and one element builder is
 * shared across all items. Image metadata for the used graphs is saved after the items are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using App.GraphLibrary.Contracts;
using App.GraphLibrary.UsedGraphs;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using GraphicBuilders;
using GraphStates;
using WindowMetadata;

namespace GraphLibraryBuild
{
  internal class GraphLibBuilder
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    [NotNull]
    public GLibItmLibFrm Build([NotNull] IBuildContext buildContext, out IEnumerable<UsedGraphKey> graphLibUniqueKeys)
    {
      if (buildContext == null)
      {
        throw new ArgumentNullException("buildContext");
      }
      var buildResult = new GLibItmLibFrm();
      // The explicit cast throws an InvalidCastException if the macro manager does not implement
      // IUsedGraphService.
      var hmiGraphLibrary = (IUsedGraphService)buildContext.Services.MacroManager();
      var elementBuilder = CreateElementBuilder();
      graphLibUniqueKeys = hmiGraphLibrary.GetUsedGraphs();
      // Item numbers start at 1 and follow enumeration order, so the third key gets item 3.
      uint i = 1;
      foreach (var graphLibrary in graphLibUniqueKeys)
      {
        GraphModel graph = hmiGraphLibrary.GetGraph(graphLibrary.LibraryId());

        buildResult.Items.Add(new LibFrmItem<GLibItm>(i, GraphStateBuilder.BuildGraphStates(graph, buildContext, graphLibrary.Size(), graphLibrary.ExtendedColors, elementBuilder)));
        i++;
      }

      WindowMetadataManager.GetInstance().SaveLibImgMetadata(hmiGraphLibrary.GetUsedGraphs().ToList());

      return buildResult;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static IGraphicElementBuilder CreateElementBuilder()
    {
      // Defaults are registered before the factory is returned and shared by every graph.
      var instance = new GraphicModelFactory();
      instance.RegisterDefaults();
      return instance;
    }

  }
}
