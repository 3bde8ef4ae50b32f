namespace GraphLibraryServices
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.IO;

    using Torvoto;
    using Torvoto.Annotations;
    using igHL5rTS1cwb14ZT3H6;
    using FenviDor.Build.Services;
    using FenviDor.Hmi.GraphLibrary;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    using System.Windows;

    using FenviDor.Hmi;
    using D8StX02UYxPJTFUxpyY;

    using H7mHGGYZ0AoQHQmWRME;
    using rf9ItiLqQ2qElxdv4r;

    #endregion Using Directives

    #region Class GraphLibraryService

    /// <summary>
    /// The implementation to <see cref="GraphStore"/>.
    /// </summary>
    internal class GraphLibraryService : FenviDor.Build.Services.FreezableService, GraphStore, IReadonlyGraphLibraryService
    {
        #region Fields

        /// <summary>
        /// The graphs by their id.
        /// </summary>
        private Dictionary<Guid, GraphModel> graphsById;

        /// <summary>
        /// The callbacks waiting for the build of each used graph.
        /// </summary>
        private readonly Dictionary<GraphBuildKey, IList<Action<uint>>> buildCallbacks = new Dictionary<GraphBuildKey, IList<Action<uint>>>();

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether user bitmaps are compressed.
        /// </summary>
        public bool NeedZip { get; private set; }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Initializes the specified graphs and configuration service.
        /// </summary>
        /// <param name="graphs">The graphic models.</param>
        /// <param name="configurationsService">The configurations service.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <para><paramref name="graphs"/> is <see langword="null"/>.</para>
        ///     <para>- or -</para>
        ///     <para><paramref name="configurationsService"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="Torvoto.FsDataException.FsDuplicateDataExcption">there are more than 1 graph with same Id.</exception>
        public void Initialize([NotNull] IEnumerable<GraphModel> graphs, [NotNull] IConfigurationsService configurationsService)
        {
            if (graphs == null)
            {
                throw new ArgumentNullException("graphs");
            }

            if (configurationsService == null)
            {
                throw new ArgumentNullException("configurationsService");
            }

            // The lookup is built in a local dictionary and only assigned to the field once every
            // id has been added, so a duplicate leaves the previously registered graphs in place.
            var graphsDict = new Dictionary<Guid, GraphModel>();
            foreach (GraphModel model in graphs)
            {
                try
                {
                    // Dictionary.Add throws on a second model with the same Id, which is how
                    // duplicates are detected; the first model with that Id is the one already
                    // stored.
                    graphsDict.Add(model.Id, model);
                }
                catch (Exception)
                {
                    // The message names the offending graph file by combining the resolved project
                    // directory with the model name and the ".fsvg" extension, for example "Pump"
                    // becomes "Pump.fsvg" under that directory.
                    string fileName = Path.Combine((string)(PathName)PathResolver.WZ2AKnQ9ih((string)(PathName)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory), model.Name + ".fsvg");
                    // Any exception from Add is reported as a duplicate, so a null model or other
                    // failure inside the loop also surfaces here rather than as its original
                    // exception.
                    throw new Torvoto.FsDataException.FsDuplicateDataExcption(StringParser.Parse("${res:DuplicateGraphException}")
                        .FormatWith(fileName));
                }
            }

            this.graphsById = graphsDict;
            // This flag is read together with the graph table, so both reflect the same Initialize
            // call.
            NeedZip = configurationsService.FT34NlRAat.IsUserBmpCompress;
        }

        /// <summary>
        /// Gets the used graphs.
        /// </summary>
        /// <returns>The used graphs.</returns>
        public IEnumerable<GraphBuildKey> GetUsedGraphs()
        {
            this.CheckIsFrozen();
            // The keys are returned live, not copied; registering more callbacks while a caller
            // enumerates this would invalidate the enumeration.
            return this.buildCallbacks.Keys;
        }

        /// <summary>
        /// Refreshes the build id for the callback when the build is ready.
        /// </summary>
        /// <param name="graphLibId">A graph library id.</param>
        /// <param name="size">The size of graph library.</param>
        /// <param name="callback">The callback to call when build is finished.</param>
        /// <param name="states">The system configurations.</param>
        /// <exception cref="ArgumentException">Throws if <paramref name="graphLibId"/> does not exist.</exception>
        /// <exception cref="InvalidOperationException">Throws if during this method is called and this service has be frozen.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="callback"/> is <see langword="null"/>.</exception>
        public void SetBuildIdWhenReady(Guid graphLibId, Size size, Action<uint> callback, IEnumerable<GraphStateModel> states = null)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(graphLibId, "graphLibId");
            this.CheckIsFrozen();
            // The key combines id, size, states and the vector flag, so the same graph used at two
            // sizes or with different states gets two separate builds; the indexer throws
            // KeyNotFoundException if the id was never registered by Initialize.
            var tempKey = new GraphBuildKey(graphLibId, size, states, this.graphsById[graphLibId].IsVector);
            // Several screens may need an identical build, so their callbacks share one list under
            // one key instead of replacing each other.
            if (!this.buildCallbacks.ContainsKey(tempKey))
            {
                this.buildCallbacks.Add(tempKey, new List<Action<uint>>());
            }

            this.buildCallbacks[tempKey].Add(callback);
        }

        /// <summary>
        /// Gets the specified graph.
        /// </summary>
        /// <param name="id">The id of the graph library.</param>
        /// <returns>The specified graph.</returns>
        /// <exception cref="ArgumentException">Throws if the specified library does not exist.</exception>
        public GraphModel GetGraph(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            // The indexer throws KeyNotFoundException for an id that passed the argument check but
            // is not registered; call Exists first when that is possible.
            return this.graphsById[id];
        }

        /// <summary>
        /// Called when build is finished, this methods reports the result of build.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="result">The result of build.</param>
        public void ReportBuildId(GraphBuildKey key, uint result)
        {
            this.CheckIsFrozen();

            // Every callback registered for this key receives the same result, in registration
            // order; a key with no registration throws KeyNotFoundException.
            foreach (var item in this.buildCallbacks[key])
            {
                item(result);
            }
        }

        /// <summary>
        /// Exists the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The graph library.</returns>
        /// <exception cref="ArgumentException"><paramref name="id"/> is invalid.</exception>
        public bool Exists(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(id, "id");
            // Unlike GetGraph, an unregistered id returns false here instead of throwing.
            return this.graphsById.ContainsKey(id);
        }

        #endregion Public Methods and Operators
    }

    #endregion Class GraphLibraryService
}
