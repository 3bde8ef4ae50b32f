/*
 * Keeps the model's Password and the view's PasswordBox in step in both directions, and opens a
 * configured server address for the forgot-password and register actions. OnViewLoaded stores the
 * view, fills the box, then subscribes to PasswordChanged, so typing flows into Model.Password
 * while model changes flow back through ModelOnPropertyChanged. Both link actions pick their
 * setting key the same way.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Xceed.Wpf.Toolkit.Primitives;

namespace FenviDor.Hmi.Account
{
	public class LoginViewModel : FenviDor.View.ScreenWithModel<LoginInfo>
	{
		protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.ModelOnPropertyChanged(sender, e);

			// Uses _view, so this branch depends on OnViewLoaded having run first.
			if (e.PropertyName == LoginInfo.PasswordProperty.Name)
			{
				// Skipping an equal value stops a change that came from the box itself from being
				// written back into the box.
				if (_view.PasswordBox.Password == Model?.Password)
				{
					return;
				}

				_view.PasswordBox.Password = Model?.Password ?? string.Empty;
			}
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);
			_view = (LoginView) view;

			_view.PasswordBox.Password = Model?.Password ?? string.Empty;
			// Subscribing after the first fill keeps that fill from being pushed back into the
			// model.
			_view.PasswordBox.PasswordChanged += PasswordBox_PasswordChanged;
		}

		private LoginView _view;

		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			if (Model != null)
			{
				Model.Password = _view.PasswordBox.Password;
			}
		}

		public void ForgetPassword()
		{
			// GlobalFBoxServer is used for OEM "305", or for OEM "306" or an empty OEM name with
			// that domain key; every other case uses FBoxServer. The returned Process is disposed
			// at once.
			if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{
				}
			}
			else if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && Model.SelectedDomainKey == "欧美地区")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{

				}
			}
			else if (string.IsNullOrEmpty(FenviDor.Services.Fs.ProductInformation.OemName) && Model.SelectedDomainKey == "欧美地区")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{

				}
			}
			else
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["FBoxServer"]))
				{
				}
			}
		}

		public void RegisterNow()
		{
			if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{
				}
			}
			else if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && Model.SelectedDomainKey == "欧美地区")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{

				}
			}
			else if (string.IsNullOrEmpty(FenviDor.Services.Fs.ProductInformation.OemName) && Model.SelectedDomainKey == "欧美地区")
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["GlobalFBoxServer"]))
				{

				}
			}
			else
			{
				using (Process.Start(System.Configuration.ConfigurationManager.AppSettings["FBoxServer"]))
				{
				}
			}
		}
	}
}
