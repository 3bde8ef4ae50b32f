using System;
using Caliburn.Micro;
using FenviDor.Build.Views;
using FenviDor.View;

namespace BuilderMessaging
{
	internal class	BuilderMessageService	:
		IBuilderMessageService
	{
		public	bool?	ShowKillGuiRequest  (
		)
		{
			var	model		= new KillGuiRequestViewModel ();
			
			var	windowManager	= Torvoto.Infrastructure.IoC.Resolve<IWindowManager> ();
			// Fails early if no window manager is registered, instead of a null reference in
			// ShowDialog.
			if  ( windowManager == null ) throw new ArgumentNullException ( "windowManager" );
			
			var	defaultMessageBoxSettings
					=	WindowManagerSettings.DefaultShowDialogSettings;
					

			
			// Null when the dialog closes without a choice; no owner context is passed. Called from the
			// operations' worker threads, so the view is made on the application's dispatcher.
			return System.Windows.Application.Current.Dispatcher.Invoke ( () => windowManager.ShowDialog ( model, null, defaultMessageBoxSettings ) );
		}
	}
}
