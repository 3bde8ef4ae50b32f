/*
 * Shows a KillGuiRequestViewModel as a modal dialog through the container's window manager and
 * returns its nullable result.
 */
using System;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Build.Views;
using FenviDor.View;

namespace BuildMessaging
{
	class BuilderMessageService : IBuilderMessageService
	{
		public bool? ShowKillGuiRequest()
		{
			var viewModel = new KillGuiRequestViewModel();
			var windowManager = IoC.Resolve<IWindowManager>();
			if (windowManager == null)
			{
				// A missing window manager fails here, before any dialog is created.
				throw new ArgumentNullException("windowManager");
			}
			return windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
		}
	}
}
