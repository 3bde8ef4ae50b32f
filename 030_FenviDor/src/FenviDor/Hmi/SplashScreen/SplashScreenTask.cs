/*
 * Registers a splash-screen service in each HMI project's service container when that project
 * loads. Execute only subscribes handlers, so projects loaded before it runs get no service.
 */
namespace FenviDor.Hmi.SplashScreen {

	using System;

	using FenviDor.Hmi.Project;
	using FenviDor.Hmi.Services;
	using FenviDor.Hmi.Window;
	using FenviDor.Project;
	using FenviDor.Workbench;

	/// <summary>
	/// 注册<see cref="ISplashScreenService"/>到 <see cref="IFsServiceContainer"/>
	/// </summary>
	public class SplashScreenTask : IWorkbenchInitializedTask {

		private readonly IHmiProjectService hmiProjectService;

		public SplashScreenTask([Torvoto.Annotations.NotNull] IHmiProjectService hmiProjectService) {
			if (hmiProjectService == null) {
				throw new ArgumentNullException("hmiProjectService");
			}
			this.hmiProjectService = hmiProjectService;
		}

		public void Execute() {
			hmiProjectService.ProjectLoaded += delegate(object a, HmiProjectEventArgs o) {
				// The service wraps the static current project, while the event's project only
				// supplies the container it is added to.
				var service = new SplashScreenService(FsProjectService.CurrentProject);
				o.Project.Services.AddService(typeof(ISplashScreenService), service);
			};
			hmiProjectService.ProjectClosed += delegate(object a, HmiProjectEventArgs o) {
			};
		}

	}

}
