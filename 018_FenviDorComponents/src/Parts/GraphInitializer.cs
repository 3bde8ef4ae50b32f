/*
 * Prepares a graph property for one component kind: Init turns graph use on and fills in the
 * default graph id that IDefaultGraphSettings stores under this instance's component key. The
 * constructor requires the settings and the graph library service and checks both for null; it
 * stores the component key as given.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Services;
using Torvoto;

namespace FenviDor.Components.Parts
{
    public class GraphInitializer : IGraphInitializer
    {
        private readonly IDefaultGraphSettings _defaultGraphSettings;
        /// <summary>
        /// Passed as is to GetDefaultGraphId on each Init; the constructor doesn't check it.
        /// </summary>
        private readonly string _componentKey;
        private readonly IProjectGraphLibraryService _projectGraphLibraryService;

        public GraphInitializer([NotNull] IDefaultGraphSettings defaultGraphSettings, string componentKey, [NotNull] IProjectGraphLibraryService projectGraphLibraryService)
        {
            if (defaultGraphSettings == null)
            {
                throw new ArgumentNullException("defaultGraphSettings");
            }
            if (projectGraphLibraryService == null)
            {
                throw new ArgumentNullException("projectGraphLibraryService");
            }

            _defaultGraphSettings = defaultGraphSettings;
            _componentKey = componentKey;
            _projectGraphLibraryService = projectGraphLibraryService;
        }

        public void Init(GraphPropertyInfo graphPropertyInfo)
        {
            if (graphPropertyInfo == null)
            {
                throw new ArgumentNullException("graphPropertyInfo");
            }

            // UseGraph is set before the id. Both are written on every call, replacing whatever
            // the property info held before.
            graphPropertyInfo.UseGraph = true;
            Guid defaultGraphId = _defaultGraphSettings.GetDefaultGraphId(_componentKey);
            graphPropertyInfo.Id = defaultGraphId;
        }

        private Guid GetId(Guid firstGraphId)
        {
            Guid defaultGraphId = _defaultGraphSettings.GetDefaultGraphId(_componentKey);
            if (defaultGraphId.IsEmpty())
            {
                return firstGraphId;
            }
            if (!_projectGraphLibraryService.Exists(defaultGraphId))
            {
                return firstGraphId;
            }

            return defaultGraphId;
        }
    }
}
