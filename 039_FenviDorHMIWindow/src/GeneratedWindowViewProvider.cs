/*
 * Builds a WPF Visual for an HMI window from its HMIWindowInfo and project, and releases it again
 * on Dispose. The constructor enables the window's reference against the project context and then
 * generates the view through a DesignerViewGenerator with a ViewBinder. Dispose disposes the
 * generator and disables the reference. A window that is already referenced is refused, so this
 * provider never enables a reference that is already on.
 */
using System;
using System.Windows.Media;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Model;
using Torvoto.Services;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.Hmi.Project;
using FenviDor.Project;

namespace FenviDor.HMI.Window
{
	class GeneratedWindowViewProvider:PropertyChangedBase,IWindowViewProvider
	{
		private readonly HMIWindowInfo _hmiWindowInfo;
		private readonly ILoggingService _loggingService;
		private readonly DesignerViewGenerator _designerViewGenerator;
		/// <summary>
		/// Null when view generation failed in the constructor.
		/// </summary>
		public Visual View
		{
			get;
		}

		public GeneratedWindowViewProvider([NotNull] HMIWindowInfo hmiWindowInfo,[NotNull] FsProject project,[NotNull] ILoggingService loggingService)
		{
			if (hmiWindowInfo == null) throw new ArgumentNullException(nameof(hmiWindowInfo));
			if (project == null) throw new ArgumentNullException(nameof(project));
			if (loggingService == null) throw new ArgumentNullException(nameof(loggingService));

			if (hmiWindowInfo.IsReferenced) throw new InvalidOperationException("The window is already referenced.");

			_hmiWindowInfo = hmiWindowInfo;
			_loggingService = loggingService;
			loggingService.Debug($"Init GeneratedWindowViewProvider.The window id is:{_hmiWindowInfo.UniqueId}.");

			// Failures after the null and reference checks are logged and swallowed, so
			// construction still succeeds. View then stays null, and whatever reference was
			// enabled stays on until Dispose.
			try
			{
				hmiWindowInfo.EnableReference(project.ProjectContext);
				_designerViewGenerator = new DesignerViewGenerator(hmiWindowInfo,
					new ViewBinder(project, IoC.Resolve<IProjectViewBinderFactory>()));
				View = _designerViewGenerator.View;
			}
			catch (Exception e)
			{
				loggingService.Error(e.Message, e);
			}
		}

		public void Dispose()
		{
			// The generator is null when construction failed, hence the null-conditional call; the
			// reference is disabled in that case as well.
			_designerViewGenerator?.Dispose();
			_hmiWindowInfo.DisableReference();
			_loggingService.Debug($"GeneratedWindowViewProvider disposed.The window id is:{_hmiWindowInfo.UniqueId}.");
		}
	}
}
