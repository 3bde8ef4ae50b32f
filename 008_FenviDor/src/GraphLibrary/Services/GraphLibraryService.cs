/*
 * Keeps the loaded graphs by id and collects the callbacks that wait for a graph's build id,
 * grouped by build key. Load must run first, because the lookups and SetBuildIdWhenReady read
 * graphsById, which stays null until Load assigns it. Callers register through
 * SetBuildIdWhenReady. The keys are read back through GetUsedGraphs, and ReportBuildId passes a
 * build id to every callback stored under its key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Build.Services;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.IdentifierConstraint;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
namespace GraphLibrary.Services
{
    class GraphLibraryService :
        FreezableService,
        GraphService,
        IReadonlyGraphLibraryService
    {
        Dictionary<Guid, GraphModel> graphsById;
        readonly Dictionary<GraphBuildKey, IList<Action<uint>>> callbacksByKey;

        bool needZip;
        public bool NeedZip
        {
            get { return needZip; }
            private set { needZip = value; }
        }

        public void Load([NotNull] IEnumerable<GraphModel> graphs, [NotNull] ConfigurationsService configurationsService)
        {
            if (graphs == null)
            {
                throw new ArgumentNullException("graphs");
            }

            if (configurationsService == null)
            {
                throw new ArgumentNullException("configurationsService");
            }

            // ToDictionary throws ArgumentException if two graphs share an Id, so ids in the input
            // must be unique; a later Load replaces the whole map.
            graphsById = graphs.ToDictionary(t => t.Id, t => t);
            NeedZip = configurationsService.gkLyARVhuD.IsUserBmpCompress;
        }

        public IEnumerable<GraphBuildKey> GetUsedGraphs()
        {
            CheckIsFrozen();
            return callbacksByKey.Keys;
        }

        public void SetBuildIdWhenReady(Guid graphLibId, Size size, Action<uint> callback, IEnumerable<GraphStateModel> graphStates = null)
        {

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(graphLibId, "graphLibId");


            CheckIsFrozen();

            // The key includes the graph's IsVector flag, so the id must already be loaded or the
            // indexer throws KeyNotFoundException; calls whose keys compare equal add to one
            // shared callback list.
            GraphBuildKey key = new GraphBuildKey(graphLibId, size, graphStates, graphsById[graphLibId].IsVector);

            if (!callbacksByKey.ContainsKey(key))
            {
                callbacksByKey.Add(key, new List<Action<uint>>());
            }

            callbacksByKey[key].Add(callback);
        }

        public GraphModel GetGraph(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            return graphsById[id];
        }

        public void ReportBuildId(GraphBuildKey key, uint buildId)
        {
            CheckIsFrozen();

            // A key that never had a callback registered throws KeyNotFoundException; callbacks
            // run in the order they were added.
            foreach (Action<uint> t in callbacksByKey[key])
            {
                t(buildId);
            }
        }

        public bool Exists(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            return graphsById.ContainsKey(id);
        }
    }
}
