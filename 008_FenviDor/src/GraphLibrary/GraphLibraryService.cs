/*
 * Keeps the project's graph library in a map from graph id to model and gathers build callbacks
 * grouped by GraphKey. LoadGraphs must run first: it swaps in a freshly built map and copies the
 * bitmap compression setting into NeedZip. During a build, SetBuildIdWhenReady records a callback
 * under a key derived from the graph, its size and states, and GetUsedGraphs exposes those keys.
 * ReportBuildId later delivers one build id to every callback stored under a key. The callback
 * methods call CheckIsFrozen from the FreezableService base before touching the callback map.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.GraphBuilds;
using FenviDor.Build.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using QbnoNPIlD1opfJQsEoB;
using QC36f9sCT1VQlVKSQW;
using qifUCHtVhNNhFLLcnkM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace GraphLibrary
{
    internal class GraphLibraryService : FreezableService, IGraphBuildService, IReadonlyGraphLibraryService
    {
        /// <summary>
        /// Swapped as a whole by LoadGraphs, so a failed load leaves the previous map in place.
        /// </summary>
        private Dictionary<Guid, GraphModel> graphsById;
        /// <summary>
        /// One list per distinct key, so equal requests share a single build id.
        /// </summary>
        private readonly Dictionary<GraphKey, IList<Action<uint>>> buildCallbacks;
        private bool needZip;
        public bool NeedZip
        {
            get
            {
                return needZip;
            }
            private set
            {
                needZip = value;
            }
        }

        public void LoadGraphs([NotNull] IEnumerable<GraphModel> graphs, [NotNull] yJnvcwtm9DgRf60NlC9 configurationsService)
        {
            if (graphs == null)
            {
                throw new ArgumentNullException("graphs");
            }
            if (configurationsService == null)
            {
                throw new ArgumentNullException("configurationsService");
            }
            Dictionary<Guid, GraphModel> dictionary = new Dictionary<Guid, GraphModel>();
            // Reuses an array argument as is and enumerates any other sequence only once.
            GraphModel[] array = graphs as GraphModel[] ?? graphs.ToArray<GraphModel>();
            for (int i = 0; i < array.Length; i++)
            {
                GraphModel value = array[i];
                // Dictionary.Add throws on a repeated id; the catch rethrows it as a
                // duplicate-data error naming a ".fsvg" path built from the project directory and
                // the graph name.
                try
                {
                    dictionary.Add(value.Id, value);
                }
                catch (Exception)
                {
                    string graphPath = Path.Combine((string)(PathName)PathHelper.qvVoJroOHo((string)(PathName)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory), value.Name + ".fsvg");
                    throw new Torvoto.FsDataException.FsDuplicateDataExcption(StringParser.Parse("${res:DuplicateGraphException}").FormatWith(new object[]
					{
						graphPath
					}));
                }
            }
            // Reached only when every id was unique.
            graphsById = dictionary;
            // NeedZip mirrors the user bitmap compression option of the configuration.
            NeedZip = configurationsService.SZJ36xOoTs.IsUserBmpCompress;
        }

        public IEnumerable<GraphKey> GetUsedGraphs()
        {
            CheckIsFrozen();
            return buildCallbacks.Keys;
        }

        public void SetBuildIdWhenReady(Guid graphLibId, Size size, Action<uint> callback, IEnumerable<GraphStateModel> states = null)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            IdentifierConstraint.GraphLibrary.CheckIdArgument(graphLibId, "graphLibId");
            CheckIsFrozen();
            // The key carries the graph's IsVector flag, so the id must be loaded; an unknown id
            // makes the indexer throw KeyNotFoundException.
            GraphKey key = new GraphKey(graphLibId, size, states, graphsById[graphLibId].IsVector);
            // Requests whose keys compare equal append to the same list instead of replacing
            // earlier callbacks.
            if (!buildCallbacks.ContainsKey(key))
            {
                buildCallbacks.Add(key, new List<Action<uint>>());
            }
            buildCallbacks[key].Add(callback);
        }

        public GraphModel GetGraph(Guid id)
        {
            IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            return graphsById[id];
        }

        public void ReportBuildId(GraphKey key, uint buildId)
        {
            CheckIsFrozen();
            // Throws KeyNotFoundException for a key never registered; callbacks run in
            // registration order with the same build id.
            using (IEnumerator<Action<uint>> enumerator = buildCallbacks[key].GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Action<uint> current = enumerator.Current;
                    current(buildId);
                }
            }
        }

        public Guid GetGraphId(string graphName)
        {
            GraphNameMatcher matcher = new GraphNameMatcher();
            matcher.graphName = graphName;
            // Takes the first graph whose Name is exactly equal (case-sensitive) and returns
            // Guid.Empty when none matches.
            GraphModel graphModel = graphsById.Values.FirstOrDefault(new Func<GraphModel, bool>(matcher.MatchesGraphName));
            if (graphModel == null)
            {
                return Guid.Empty;
            }
            return graphModel.Id;
        }

        public bool Exists(Guid id)
        {
            IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            // Unlike GetGraph, an unknown id yields false instead of throwing.
            return graphsById.ContainsKey(id);
        }

        /// <summary>
        /// Holds the searched name for the FirstOrDefault predicate in GetGraphId.
        /// </summary>
        private sealed class GraphNameMatcher
        {
            public string graphName;
            internal bool MatchesGraphName(GraphModel graphModel)
            {
                return graphModel.Name == this.graphName;
            }
        }
    }
}
