using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using System;

namespace SearchProvider
{
    /// <summary>
    /// Provides the search by address.
    /// </summary>
    internal class AddressSearchProvider : ISearchAndReplaceProvider
    {
        private readonly IStringParser _stringParser;
        private readonly IDependencyResolver _resolver;
        private readonly IHmiProjectService _projectService;

        /// <summary>
        /// Gets the type of the search.
        /// </summary>
        public SearchType SearchType
        {
            get
            {
                return SearchTypes.Address;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressSearchProvider"/> class.
        /// </summary>
        /// <param name="stringParser">The string parser.</param>
        /// <param name="resolver">The dependency resolver.</param>
        /// <param name="projectService">The project service.</param>
        public AddressSearchProvider([NotNull] IStringParser stringParser, [NotNull] IDependencyResolver resolver, [NotNull] IHmiProjectService projectService)
        {
            // Every dependency is checked for null up front, so a missing service fails here and
            // not at the first search.
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (resolver == null)
                throw new ArgumentNullException("resolver");
            if (projectService == null)
                throw new ArgumentNullException("projectService");

            _stringParser = stringParser;
            _resolver = resolver;
            _projectService = projectService;
        }

        /// <summary>
        /// Gets the display name of the search type.
        /// </summary>
        /// <returns>The display name.</returns>
        public string GetSearchTypeName()
        {
            // The display name comes from a resource key so that it follows the user interface
            // language.
            return _stringParser.Parse("${res:Search_AddressSearchTypeName}");
        }

        /// <summary>
        /// Creates the view of the address search.
        /// </summary>
        /// <returns>The search view model.</returns>
        public ISearchAndReplaceOperatable CreateView()
        {
            // The view is built against the project open at this moment, so it throws when no
            // project is open instead of producing a search with nothing to search.
            var project = _projectService.CurrentProject;
            if (project == null)
                throw new InvalidOperationException("The project is not opened.");

            var viewModel = new AddressSearchViewModel(project);
            // Dependencies are injected after construction because the view model is created
            // directly here rather than by the resolver.
            _resolver.Inject(viewModel);
            return viewModel;
        }
    }
}
