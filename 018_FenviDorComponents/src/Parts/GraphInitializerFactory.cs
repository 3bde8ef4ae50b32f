/*
 * Maps a fixed set of component keys to ready-made GraphInitializer instances, one per key, all
 * sharing the same default graph settings and graph library service. The table is built once in
 * the constructor. GetInitializer only looks keys up, so every request with a given key gets the
 * same initializer object.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.GraphLibrary;

namespace FenviDor.Components.Parts
{
    public class GraphInitializerFactory : IGraphInitializerFactory
    {
        private readonly Dictionary<string, IGraphInitializer> _initializers;

        public GraphInitializerFactory([NotNull] IDefaultGraphSettings defaultGraphSettings, [NotNull] IProjectGraphLibraryService projectGraphLibraryService)
        {
            if (defaultGraphSettings == null)
            {
                throw new ArgumentNullException("defaultGraphSettings");
            }
            if (projectGraphLibraryService == null)
            {
                throw new ArgumentNullException("projectGraphLibraryService");
            }

            // Each entry's dictionary key matches the componentKey given to its initializer.
            // Lookups use the default case-sensitive comparer, so "switch" finds nothing while
            // "Switch" does. A duplicate key in this initializer would make the constructor throw.
            _initializers = new Dictionary<string, IGraphInitializer>
            {
                { "Switch", new GraphInitializer(defaultGraphSettings, "Switch", projectGraphLibraryService) },
                { "Indicator", new GraphInitializer(defaultGraphSettings, "Indicator", projectGraphLibraryService) },
                { "NumberOrTextDisplay", new GraphInitializer(defaultGraphSettings, "NumberOrTextDisplay", projectGraphLibraryService) },
                { "NumberOrTextEdit", new GraphInitializer(defaultGraphSettings, "NumberOrTextEdit", projectGraphLibraryService) },
                { "SwitchChange", new GraphInitializer(defaultGraphSettings, "SwitchChange", projectGraphLibraryService) },
                { "SlidingBackground", new GraphInitializer(defaultGraphSettings, "SlidingBackground", projectGraphLibraryService) },
                { "SlidingBar", new GraphInitializer(defaultGraphSettings, "SlidingBar", projectGraphLibraryService) },
                { "Move", new GraphInitializer(defaultGraphSettings, "Move", projectGraphLibraryService) },
                { "Locus", new GraphInitializer(defaultGraphSettings, "Locus", projectGraphLibraryService) },
                { "Pipeline", new GraphInitializer(defaultGraphSettings, "Pipeline", projectGraphLibraryService) },
                { "ElbowComponent", new GraphInitializer(defaultGraphSettings, "ElbowComponent", projectGraphLibraryService) },
            };
        }

        /// <summary>
        /// Returns null for any key not in the table, such as "Chart". A null componentKey makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public IGraphInitializer GetInitializer(string componentKey)
        {
            if (_initializers.ContainsKey(componentKey))
            {
                return _initializers[componentKey];
            }
            return null;
        }
    }
}
