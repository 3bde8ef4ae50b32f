/*
 * Plugs an address search type into the search-and-replace framework. It reports that type, gives
 * a display name taken from a resource key through the string parser, and builds a view model for
 * the currently open project. The resolver then fills in the view model's dependencies. CreateView
 * needs an open project.
 */
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Project;

namespace AddressSearchProviders
{
	/// <summary>
	/// 地址查找视图提供类。
	/// </summary>
	class AddressSearchProvider : ISearchAndReplaceProvider
	{
		private readonly IStringParser _stringParser;
		private readonly IDependencyResolver _resolver;
		private readonly IHmiProjectService _projectService;

		/// <summary>
		/// 初始化 <see cref="AddressSearchProvider"/> 类的新实例。
		/// </summary>
		/// <param name="stringParser">字符串解析服务。</param>
		/// <param name="resolver">依赖注入</param>
		/// <param name="projectService">HMI工程服务。</param>
		public AddressSearchProvider([NotNull]IStringParser stringParser, [NotNull]IDependencyResolver resolver, [NotNull]IHmiProjectService projectService)
		{
			// Each dependency is checked once here, so the other members use these fields without
			// null checks.
			_stringParser = stringParser ?? throw new System.ArgumentNullException(nameof(stringParser));
			_resolver = resolver ?? throw new System.ArgumentNullException(nameof(resolver));
			_projectService = projectService ?? throw new System.ArgumentNullException(nameof(projectService));
		}

		/// <summary>
		/// 获取查找的类型。
		/// </summary>
		public SearchType SearchType => SearchTypes.Address;

		/// <summary>
		/// 获取查找类型的显示名称。
		/// </summary>
		/// <returns>显示名称。</returns>
		public string GetSearchTypeName()
		{
			return _stringParser.Parse("${res:Search_AddressSearchTypeName}");
		}

		/// <summary>
		/// 创建地址查找视图。
		/// </summary>
		/// <returns>地址查找视图。</returns>
		public ISearchAndReplaceOperatable CreateView()
		{
			var project = _projectService.CurrentProject;
			// With no open project there is nothing to search, so callers must open one before
			// asking for a view.
			if (project == null)
			{
				throw new System.InvalidOperationException("The project is not opened.");
			}
			var viewModel = new AddressSearchViewModel(project);
			// Injection runs after construction, so injected members are set only once this call
			// returns; each call yields a fresh view model.
			_resolver.Inject(viewModel);
			return viewModel;
		}

	}
}
