/*
 * Supplies the address search type to the search-and-replace framework by reporting its type, a
 * display name from a resource placeholder, and a view model for the project open at call time.
 * The constructor rejects any null service. CreateView reads the current project only when called,
 * so a project must be open by then.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace AddressSearch
{
    internal class AddressSearchProvider : ISearchAndReplaceProvider
    {
        private readonly IStringParser _stringParser;
        private readonly IDependencyResolver _resolver;
        private readonly IHmiProjectService _projectService;

        public SearchType SearchType
        {
            // Fixed value, independent of any state.
            get { return SearchTypes.Address; }
        }

        public AddressSearchProvider([NotNull] IStringParser stringParser,
                                     [NotNull] IDependencyResolver resolver,
                                     [NotNull] IHmiProjectService projectService)
        {
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (projectService == null) throw new ArgumentNullException("projectService");

            _stringParser = stringParser;
            _resolver = resolver;
            _projectService = projectService;
        }

        public string GetSearchTypeName()
        {
            // The placeholder is passed to the string parser rather than returned as literal text.
            return _stringParser.Parse("${res:Search_AddressSearchTypeName}");
        }

        public ISearchAndReplaceOperatable CreateView()
        {
            var project = _projectService.CurrentProject;
            // No view model is built without an open project; an InvalidOperationException is
            // thrown instead of returning null.
            if (project == null)
            {
                throw new InvalidOperationException("The project is not opened.");
            }

            var viewModel = new AddressSearchViewModel(project);
            // The resolver receives the new view model before it is returned to the caller.
            _resolver.Inject(viewModel);

            return viewModel;
        }
    }
}
