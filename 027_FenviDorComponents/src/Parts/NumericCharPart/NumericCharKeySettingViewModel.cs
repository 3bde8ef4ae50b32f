/*
 * Backs the settings dialog for a numeric/character part's pop-up keyboard and wraps a
 * NumericCharKeySettingPropertyInfo model. The constructor loads the key choices and the keyboard
 * window and group lists. It then decides whether the key setting is enabled and picks a starting
 * keyboard window. InitKeyboard picks a keyboard window from the project's default-keyboard
 * settings, or else the first keyboard window, and records whether the editor is numeric.
 * SetAsDefaultKeyboard stores the current window back as that default, so it relies on
 * InitKeyboard having run first. Model change notifications reach the derived properties only
 * while the view is open.
 */
using Caliburn.Micro;
using Csla;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Components.DataSource;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.NumericCharPart
{
	public class NumericCharKeySettingViewModel : ScreenBase<NumericCharKeySettingPropertyInfo>
	{
		private readonly IHmiProject _projectContext;

		private readonly IProjectOptions _projectOptions;

		/// <summary>
		/// Null until InitKeyboard runs. Its value picks the numeric or the character default
		/// keyboard, and HasValue decides whether the set-as-default button is shown.
		/// </summary>
		private bool? _isNumberEditForInitKeyboard;

		private bool _keyEnable;

		private string _mapkeyHidden;

		public bool IsVisible => base.Model.IsEnabled;

		protected override void OnViewOpened()
		{
			base.OnViewOpened();
			// Subscribing on open and unsubscribing on close keeps IsVisible and
			// CanSetAsDefaultKeyboard in step with the model, without keeping the handler attached
			// while no view is shown.
			base.Model.PropertyChanged += OnModelPropertyChanged;
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();
			base.Model.PropertyChanged -= OnModelPropertyChanged;
		}

		private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsEnabled")
			{
				NotifyOfPropertyChange("IsVisible");
			}
			else if (e.PropertyName == NumericCharKeySettingPropertyInfo.KeyWindowIdProperty.Name || e.PropertyName == string.Empty)
			{
				NotifyOfPropertyChange(() => CanSetAsDefaultKeyboard);
			}
		}

		public Collection<KeyInfo> Keys
		{
			get;
			set;
		}

		public NumericCharKeySettingKeyWindowIdCollection KeyWindowIdCollection
		{
			get;
			set;
		}

		public NumericCharKeySettingGroupCollection GroupCollection
		{
			get;
			set;
		}

		public NumericCharKeySettingViewModel(NumericCharKeySettingPropertyInfo settingKey)
			: this(settingKey, FsProjectService.CurrentProject.ProjectContext, HmiServices.ProjectOptions)
		{
		}

		public NumericCharKeySettingViewModel(NumericCharKeySettingPropertyInfo settingKey, [NotNull] IHmiProject projectContext, [NotNull] IProjectOptions projectOptions)
		{
			if (projectContext == null)
			{
				throw new ArgumentNullException("projectContext");
			}
			if (projectOptions == null)
			{
				throw new ArgumentNullException("projectOptions");
			}
			_projectContext = projectContext;
			_projectOptions = projectOptions;
			base.Model = settingKey;
			base.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.Name}");
			// Removes only the first key whose Id is 0. The break stops the foreach from going on
			// over a collection it has just changed.
			Keys = KeysSource.Keys;
			foreach (KeyInfo key in Keys)
			{
				if (key.Id == 0)
				{
					Keys.Remove(key);
					break;
				}
			}
			// If no keys remain, the key-mapping area is hidden; for example, a source holding
			// only the Id 0 entry gives "Hidden".
			MapkeyHidden = ((Keys.Count == 0) ? "Hidden" : "Visible");
			KeyWindowIdCollection = NumericCharKeySettingKeyWindowIdCollection.Fetch();
			GroupCollection = NumericCharKeySettingGroupCollection.Fetch();
			// With no keyboard windows, enablement follows the saved SettingPopKey; with at least
			// one, the key setting is always enabled.
			if (KeyWindowIdCollection.Count == 0)
			{
				KeyEnable = (settingKey.SettingPopKey == SettingPopKey.Yes);
			}
			else
			{
				KeyEnable = true;
			}
			// A model with no chosen window gets the first listed one, or stays Guid.Empty if the
			// list is empty, which leaves CanSetAsDefaultKeyboard false.
			if (settingKey.KeyWindowId == Guid.Empty)
			{
				settingKey.KeyWindowId = ((KeyWindowIdCollection.Count > 0) ? KeyWindowIdCollection[0].Key : Guid.Empty);
			}
		}

		public bool KeyEnable
		{
			get
			{
				return _keyEnable;
			}
			set
			{
				_keyEnable = value;
				NotifyOfPropertyChange(() => KeyEnable);
			}
		}

		public string MapkeyHidden
		{
			get
			{
				return _mapkeyHidden;
			}
			set
			{
				_mapkeyHidden = value;
				NotifyOfPropertyChange(() => MapkeyHidden);
			}
		}

		public int XMax => AppService.Invoke<int>("HMI.GetHMIWindowWidth");

		public int YMax => AppService.Invoke<int>("HMI.GetHMIWindowHeight");

		protected override object CreateView()
		{
			return new NumericCharKeySettingView();
		}

		public void InitKeyboard(bool isNumberEdit)
		{
			_isNumberEditForInitKeyboard = isNumberEdit;
			// Only the first keyboard window is used here. If there is none, the pop-up keyboard
			// is switched off and KeyWindowId is left unchanged.
			IWindowInformation windowInformation = _projectContext.Services.WindowService.WindowManager.GetWindows(WindowType.Keyboard).FirstOrDefault();
			if (windowInformation == null)
			{
				base.Model.SettingPopKey = SettingPopKey.No;
				return;
			}
			base.Model.SettingPopKey = SettingPopKey.Yes;
			base.Model.KeyWindowId = GetKeyboardWindowId(isNumberEdit, windowInformation);
		}

		/// <summary>
		/// Falls back to the first keyboard window when the stored default is empty or names a
		/// window the window manager no longer has, so this path never returns a missing window.
		/// </summary>
		private Guid GetKeyboardWindowId(bool isNumberEdit, IWindowInformation firstKeyboardWindow)
		{
			IHmiWindowService windowService = _projectContext.Services.WindowService;
			Guid keyboardWindowId = _projectContext.Services.GetRequiredService<IDefaultKeyboardSettings>().GetKeyboardWindowId(isNumberEdit);
			if (Torvoto.GuidExtension.IsEmpty(keyboardWindowId))
			{
				return firstKeyboardWindow.Settings.UniqueId;
			}
			if (!windowService.WindowManager.Exists(keyboardWindowId))
			{
				return firstKeyboardWindow.Settings.UniqueId;
			}
			return keyboardWindowId;
		}

		public bool CanSetAsDefaultKeyboard => !Torvoto.GuidExtension.IsEmpty(base.Model.KeyWindowId);

		public Visibility SetAsDefaultKeyboardVisibility
		{
			get
			{
				// Collapsed when the project options forbid setting a default, or when
				// InitKeyboard has not yet supplied the numeric/character choice.
				if (!_projectOptions.CanSetDefaultKeyboard || !_isNumberEditForInitKeyboard.HasValue)
				{
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Stores the current window as the default for the mode passed to InitKeyboard and saves
		/// at once. Called before InitKeyboard, .Value throws InvalidOperationException.
		/// </summary>
		public void SetAsDefaultKeyboard()
		{
			Guid keyWindowId = base.Model.KeyWindowId;
			IDefaultKeyboardSettings requiredService = _projectContext.Services.GetRequiredService<IDefaultKeyboardSettings>();
			requiredService.SetAsDefaultKeyboard(_isNumberEditForInitKeyboard.Value, keyWindowId);
			requiredService.Save();
			Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:SetAsDefaultKeyboardSuccessMessage}"));
		}

		public string HelpContextKey => "NumericCharKeyboardSettings";
	}
}
