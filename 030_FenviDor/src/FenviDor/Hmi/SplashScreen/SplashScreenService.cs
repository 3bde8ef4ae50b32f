/*
 * Changes the project's splash-screen configuration for a new display size or a rotation, and
 * saves it right after each change so the stored configuration stays in step.
 */
namespace FenviDor.Hmi.SplashScreen {

	using System;

	using FenviDor.Hmi.Window;
	using FenviDor.Project;

	/// <summary>
	/// 一体机开机画面管理
	/// </summary>
	public class SplashScreenService : ISplashScreenService {

		private FsProject project;

		public SplashScreenService([Torvoto.Annotations.NotNull] FsProject project) {
			// A null project fails here rather than in later calls.
			if (project == null) {
				throw new ArgumentNullException("project");
			}
			this.project = project;
		}

		public void ChangeScreenSize(int oldWidth, int oldHeight, int width, int height, double scalex, double scaley) {
			project.SplashScreenConfig.ChangeDisplaySize(oldWidth, oldHeight, width, height, scalex, scaley);
			project.SplashScreenConfig.Save();
		}

		public void RotateScreen() {
			project.SplashScreenConfig.RotateScreen();
			project.SplashScreenConfig.Save();
		}

	}

}
