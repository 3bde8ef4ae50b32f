/*
 * Creates a switch view model through the IoC container. It passes the shape, the part info, the
 * project's graph library, and two services. The services are reached through the project's
 * context and then that context's service container.
 */
namespace SwitchBinding {
	using System.Windows;

	using ICSharpCode.WpfDesign;

	using Torvoto.Infrastructure;
	using FenviDor.Project;

	using FenviDor.GraphicsDesigner.Binders.Components;

	using FenviDor.GraphicsDesigner.Presentation.Shapes;

	using FenviDor.Components.Parts.SwitchPart;
	internal class SwitchBinder : FenviDor.GraphicsDesigner.Binders.ProjectViewBinderBase<FenviDor.Components.Parts.SwitchPart.SwitchInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.Switch>
	{
		protected override object CreateViewModel(DesignItem designItem, Switch value, SwitchInfo Info, FsProject project)
		{
			// The array alternates parameter names and values for the resolver: sSwitch,
			// switchInfo, graphLibInfo, languageConfigurationService, textLibraryService. The
			// context and services chain is walked once for each service.
			return IoC.Resolve<FenviDor.GraphicsDesigner.Binders.Components.SwitchViewModel>(new object[] { "sSwitch", value, "switchInfo", Info, "graphLibInfo", GetGraphLib(project), "languageConfigurationService", GetLanguageConfigurationService(GetServices(GetProjectContext(project))), "textLibraryService", GetTextLibraryService(GetServices(GetProjectContext(project))) });
		}

		internal static object GetGraphLib(object a)
		{
			return ((FenviDor.Project.FsProject)a).GraphLib;
		}

		internal static object GetProjectContext(object a)
		{
			// The project must be a ModelBase<FsProject>, or the cast throws. The ProjectContext
			// it returns must be an IHmiProject for GetServices to succeed.
			return ((FenviDor.Model.ModelBase<FenviDor.Project.FsProject>)a).ProjectContext;
		}

		internal static object GetServices(object a)
		{
			return ((FenviDor.Hmi.Project.IHmiProject)a).Services;
		}

		internal static object GetLanguageConfigurationService(object a)
		{
			return ((FenviDor.Hmi.Services.FsServiceContainer)a).LanguageConfigurationService;
		}

		internal static object GetTextLibraryService(object a)
		{
			return ((FenviDor.Hmi.Services.FsServiceContainer)a).TextLibraryService;
		}
	}
}
