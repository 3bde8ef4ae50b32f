/*
 * Holds a library of graph models keyed by id and an ordered list of graph usages (graph, size,
 * colour states, vector flag). SetGraphs must run before AddOrUpdateGraphs and the lookups,
 * because _graphs is only created there. GetBuildId turns each distinct usage into a 1-based id
 * from its position in _usedGraphs, and finds that position through _usedGraphIndexes using the
 * usage's Key() text. SetUsedGraphs reloads the list and the index map from a given list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using App.GraphLibrary.Contracts;
using App.GraphLibrary.UsedGraphs;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Build.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor;
using PathUtilities;
using Reversible;

namespace App.GraphLibrary
{
    internal class GraphLibraryService : FreezableService, IUsedGraphService, IReadonlyGraphLibraryService
    {
        /// <summary>
        /// Null until SetGraphs runs, so calls that read it before then throw
        /// NullReferenceException.
        /// </summary>
        private Dictionary<Guid, GraphModel> _graphs;

        private readonly List<UsedGraphKey> _usedGraphs = new List<UsedGraphKey>();
        /// <summary>
        /// Maps Key() text to the position of the first usage with that key in _usedGraphs; lookups
        /// use this text, not UsedGraphKey.Equals.
        /// </summary>
        private readonly Dictionary<string, int> _usedGraphIndexes = new Dictionary<string, int>();
        
        #region Implementation of IUsedGraphService

        public void SetGraphs([NotNull] IEnumerable<GraphModel> graphs)
        {
            if (graphs == null)
            {
                throw new ArgumentNullException("graphs");
            }

            // Builds a new dictionary and assigns it only after the loop, so an exception leaves
            // the previous library in place.
            var dictionary = new Dictionary<Guid, GraphModel>();
            foreach (var graphModel in graphs)
            {
                try
                {
                    // When two models share an Id, the first one is kept and later ones are
                    // skipped.
                    if (!dictionary.ContainsKey(graphModel.Id))
                    {
                        dictionary.Add(graphModel.Id, graphModel);
                    }
                }
                catch (Exception)
                {
                    var fileName = Path.Combine(PathProvider.GraphicsLibraryDirectory(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory), $"{graphModel.Name}.fsvg");
                    throw new FsDuplicateDataExcption(StringParser.Parse("${res:DuplicateGraphException}").FormatWith(fileName));
                }
            }

            _graphs = dictionary;
        }

        public void AddOrUpdateGraphs([NotNull] IEnumerable<GraphModel> graphs)
        {
            // Later models replace earlier ones with the same Id.
            foreach (var graphModel in graphs)
            {
                if (_graphs.ContainsKey(graphModel.Id))
                {
                    this._graphs[graphModel.Id] = graphModel;
                }
                else
                {
                    _graphs.Add(graphModel.Id, graphModel);
                }
            }
        }

        public IEnumerable<UsedGraphKey> GetUsedGraphs()
        {
            CheckIsFrozen();
            // Returns the live list, so the caller sees usages that GetBuildId adds later.
            return this._usedGraphs;
        }

        public void SetUsedGraphs(List<UsedGraphKey> usedGraphInfos)
        {
            // A null argument leaves the current usages unchanged.
            if (usedGraphInfos != null)
            {
                _usedGraphs.Clear();
                _usedGraphIndexes.Clear();
                foreach (var usedGraphInfo in usedGraphInfos)
                {
                    this._usedGraphs.Add(usedGraphInfo);
                    // When the list contains the same key more than once, every entry is kept, but
                    // the index points to the first one.
                    if (!this._usedGraphIndexes.ContainsKey(usedGraphInfo.Key()))
                    {
                        this._usedGraphIndexes.Add(usedGraphInfo.Key(),
                            this._usedGraphs.Count() - 1);
                    }
                }
            }
        }

        public uint GetBuildId(Guid graphLibId, Size dynSize , IEnumerable<GraphStateModel> extendedColors = null)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(graphLibId, nameof(graphLibId));
            CheckIsFrozen();
            var toReturn = 0u;
            // Returns 0 for an id that is not in the library, so 0 never names a used graph.
            if (_graphs.ContainsKey(graphLibId))
            {
                var graphInfo = new UsedGraphKey(graphLibId, dynSize, extendedColors,
                    _graphs[graphLibId].IsVector);

                var buildId = -1;

                if (this._usedGraphIndexes.ContainsKey(graphInfo.Key()))
                {
                    buildId = this._usedGraphIndexes[graphInfo.Key()];
                }

                // On a déjà utilisé ce graphique
                if (buildId >= 0)
                {
                    // Positions are 0-based and ids 1-based. For example, a key already stored at
                    // position 0 gives id 1.
                    buildId++;
                    toReturn = Convert.ToUInt32(buildId);
                }
                else
                {
                    // Computed before the Add, so it equals the new entry's position plus one.
                    // With two usages stored, the new one goes to position 2 and gets id 3.
                    var toReturnToInt = this._usedGraphs.Count+1;
                    
                    this._usedGraphs.Add(graphInfo);
                    if (!this._usedGraphIndexes.ContainsKey(graphInfo.Key()))
                    {
                        this._usedGraphIndexes.Add(graphInfo.Key(), this._usedGraphs.Count - 1);
                    }
                    toReturn = Convert.ToUInt32(toReturnToInt);
                }
            }

            return toReturn;
        }

        public GraphModel GetGraph(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, nameof(id));

            // An unknown id throws KeyNotFoundException; call Exists first to avoid it.
            return _graphs[id];
        }

        public Guid GetGraphId(string graphName)
        {
            // If several models share a name, the first match found is returned; Guid.Empty means
            // no match.
            var graphModel = _graphs.Values.FirstOrDefault(model => model.Name == graphName);
            return graphModel?.Id ?? Guid.Empty;
        }

        public bool Exists(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, nameof(id));
            return _graphs.ContainsKey(id);
        }

        #endregion
    }
}
