/*
 * Builds a graph library frame by taking the used graphs from the HMI settings service, turning
 * each into a numbered item of graph states with one shared renderer, then registering the used
 * graphs with the shared AudioRegistry.
 */
namespace GraphLibraryBuild
{
    using ICSharpCode.SharpDevelop;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BuildContexts;
    using DeviceHosting;
    using App.GraphStates;
    using FenviDor.Models;
    using FenviDor.Hmi.Models;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Build.Common;
    using FenviDor.GraphicsDesign;
    using FenviDor.HMI.Controls;
    using System.Windows;
    internal class GraphLibraryBuilder
    {
        /// <summary>
        /// Procesy generuje plik biblioteki graficznej dla pliku i konfiguracji
        /// </summary>
        public GLibItmLibFrm Build(BuildContext buildContext,out IEnumerable<GraphItem> graphLibUniqueKeys)
        {
            var retVal = new GLibItmLibFrm();

            if (buildContext == null)
                throw new ArgumentNullException(@"buildContext");

            // A services object or settings service of another type fails these casts with
            // InvalidCastException.
            var graphsLibrary = (GraphIdResolver)((StudioServiceContainer)buildContext.Services).GetHmiSettingsService();
            var renderer = CreateRenderer();

            graphLibUniqueKeys = graphsLibrary.GetUsedGraphs();

            // Item ids start at 1 and rise by one per used graph in enumeration order, so the
            // third graph gets id 3.
            uint libId = 1;

            GraphModel graph = null;

            foreach (var graphLibUniqueKey in graphLibUniqueKeys)
            {
                graph = (GraphModel)graphsLibrary.GetGraph(graphLibUniqueKey.GetGraphId());

                retVal.Items.Add(new LibFrmItem<GLibItm>(libId, GraphStateBuilder.BuildGraphStates(graph ,buildContext, graphLibUniqueKey.GetSize(), graphLibUniqueKey.States, renderer)));
                libId++;
            }

            // Registration runs only after every item is built, so an exception while building
            // states leaves nothing registered.
            AudioRegistry.GetShared().Register(graphsLibrary.GetUsedGraphs().ToList());

            return retVal;
        }

        /// <summary>
        /// Created once per Build call and shared by every graph's state build.
        /// </summary>
        private static BuildOptions CreateRenderer()
        {
            var contextBuilder = new ContextBuilder();
            contextBuilder.Initialize();
            return contextBuilder;
        }
    }
}
