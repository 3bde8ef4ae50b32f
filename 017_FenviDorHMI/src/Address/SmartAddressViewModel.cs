/*
 * Shows one address as a description line and opens the editor dialog for it. DoRefresh recomputes
 * CanEdit, Description and IsValid. It runs on initialization, on model replacement after
 * initialization, and when certain model or child properties change. Edit and Locate each resolve
 * a fresh AddressEditorPopupViewModel, give it the same model and show it modally, then refresh
 * validity and description. The dialog's transaction decides whether the edits stay. GetView
 * builds the SmartAddressView itself and keeps it, so refreshes can scroll its text box.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address.Editor;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Services;
using FenviDor.UI;
using FenviDor.View;
using FenviDor.Workbench;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Hmi.Address
{
	public class SmartAddressViewModel : ScreenWithModel<NewAddressInfo>, ILocator
	{
		#region 构造函数

		public SmartAddressViewModel([NotNull] IDependencyResolver resolver, [NotNull] IWindowManager windowManager, [NotNull] IViewSettingsProvider viewSettingsProvider)
		{
			if (resolver == null) throw new ArgumentNullException(nameof(resolver));
			if (windowManager == null) throw new ArgumentNullException(nameof(windowManager));
			if (viewSettingsProvider == null) throw new ArgumentNullException(nameof(viewSettingsProvider));

			_resolver = resolver;
			_windowManager = windowManager;
			_viewSettingsProvider = viewSettingsProvider;
			// Defaults to true and is passed on to the editor in Edit.
			IsDataTypeVisibility = true;
		}

		#endregion

		#region 依赖注入

		private readonly IDependencyResolver _resolver;
		private readonly IWindowManager _windowManager;
		private readonly IViewSettingsProvider _viewSettingsProvider;

		#endregion

		#region 重写

		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			DoRefresh();
		}

		public override object GetView([CanBeNull] object context = null)
		{
			// A new view is built on every call, and _view keeps only the latest one for
			// RefreshDescription to scroll.
			_view = new SmartAddressView();
			
			return _view;
		}

		protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
		{
			base.ModelOnChildChanged(sender, e);

			// Changes before initialization are ignored; OnInitialize runs DoRefresh once anyway.
			if (!IsInitialized)
			{
				return;
			}

			if (e.ChildObject is AddressRawInfo)
			{
				// Only the register instance, main address and sub address of the raw part trigger
				// a refresh; other raw fields do not.
				if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterInstanceProperty.Name || e.PropertyChangedArgs.PropertyName == AddressRawInfo.MainAddressProperty.Name || e.PropertyChangedArgs.PropertyName == AddressRawInfo.SubAddressProperty.Name)
				{
					DoRefresh();
				}
			}
			else if (e.ChildObject is NewAddressInfo)
			{
				// A nested NewAddressInfo child refreshes only when its IndexAddress changes.
				if (e.PropertyChangedArgs.PropertyName == NewAddressInfo.IndexAddressProperty.Name)
				{
					DoRefresh();
				}
			}
		}

		protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.ModelOnPropertyChanged(sender, e);

			// Label, formula and recipe settings all feed GetAbbreviation, so any of these four
			// properties changes the description.
			if (e.PropertyName == NewAddressInfo.IsLabelAddressProperty.Name
				|| e.PropertyName == NewAddressInfo.AddressLabelIdProperty.Name
				|| e.PropertyName == NewAddressInfo.IsFormulaProperty.Name
				|| e.PropertyName == NewAddressInfo.RecipeAddressProperty.Name)
			{
				DoRefresh();
			}
		}

		protected override void OnModelChanged(NewAddressInfo oldModel, NewAddressInfo newModel)
		{
			base.OnModelChanged(oldModel, newModel);

			// Before initialization the swap is picked up by OnInitialize instead.
			if (IsInitialized)
			{
				DoRefresh();
			}
		}

		#endregion

		#region 属性及字段

		private string _description;

		public string Description
		{
			get { return _description; }
			set
			{
				if (value == _description)
				{
					return;
				}

				_description = value;
				// DescriptionChanged fires before the property notification, and only when the
				// text actually differs.
				OnDescriptionChanged();
				NotifyOfPropertyChange(() => Description);
			}
		}

		private FlowDirection _flowDirection;

		public FlowDirection FlowDirection
		{
			get { return _flowDirection; }
			set
			{
				if (value == _flowDirection)
				{
					return;
				}

				_flowDirection = value;
				NotifyOfPropertyChange(() => FlowDirection);
			}
		}

		private bool _isValid;

		public bool IsValid
		{
			get { return _isValid; }
			// Set only through RefreshIsValid.
			private set
			{
				if (value == _isValid)
				{
					return;
				}

				_isValid = value;
				NotifyOfPropertyChange(() => IsValid);
			}
		}

		private bool _canEdit;

		public bool CanEdit
		{
			get { return _canEdit; }
			private set
			{
				if (value == _canEdit)
				{
					return;
				}

				_canEdit = value;
				NotifyOfPropertyChange(() => CanEdit);
			}
		}

		private AddressEditorPopupViewModel _addressEditorPopupView;

		public AddressEditorPopupViewModel AddressEditorPopupView
		{
			get { return _addressEditorPopupView; }
			set
			{
				if (Equals(value, _addressEditorPopupView))
				{
					return;
				}

				_addressEditorPopupView = value;
				NotifyOfPropertyChange(() => AddressEditorPopupView);
			}
		}

		private bool _isDataTypeVisibility;

		public bool IsDataTypeVisibility
		{
			get => _isDataTypeVisibility;
			set
			{
				_isDataTypeVisibility = value;
				NotifyOfPropertyChange(() => IsDataTypeVisibility);
			}
		}

		private bool _isWordAsBitVisibility = true;

		public bool IsWordAsBitVisibility
		{
			get => _isWordAsBitVisibility;
			set
			{
				if (value == _isWordAsBitVisibility) {
					return;
				}
				_isWordAsBitVisibility = value;
				NotifyOfPropertyChange(() => IsWordAsBitVisibility);
			}
		}

		#endregion

		#region 方法

		public event EventHandler DescriptionChanged;

		private SmartAddressView _view;
		

		public void Edit()
		{
			AddressEditorPopupView = _resolver.Resolve<AddressEditorPopupViewModel>();
			AddressEditorPopupView.Model = Model;
			AddressEditorPopupView.IsDataTypeVisibility = IsDataTypeVisibility;
			AddressEditorPopupView.IsWordAsBitVisibility = IsWordAsBitVisibility;
			// ShowDialog is modal, so the refreshes below read the model after the dialog has
			// committed or reloaded it.
			_windowManager.ShowDialog(AddressEditorPopupView, settings: _viewSettingsProvider.GetWindowSettings("AddressEditorPopupView"));
			
			RefreshIsValid();
			RefreshDescription();
		}

		private void RefreshDescription()
        {
			// Defaults used when Model is null; Description then becomes null through the
			// null-conditional call.
			bool isFormula = false;
			string recipeAddress = "";
            if (Model != null)
            {
				isFormula = Model.IsFormula;
				recipeAddress = Model.RecipeAddress;
			}
			Description = Model?.GetAbbreviation(Model.DeviceService, Model.AddressLabelService, isFormula: isFormula, recipeAddress: recipeAddress);
			// When the raw address has a device id, the view's text box is scrolled to the end
			// after the description changes; with no view yet, nothing happens.
			if (Model != null && Model.Raw != null)
			{
				if (Model.Raw.DeviceId != null)
				{
					if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(Model.Raw.DeviceId.Value))
					{
						_view?.SetScrollToHorizontal();
					}
					else if (VariableTagManager.Instance.IsSiemensVariableTag(Model.Raw.DeviceId.Value))
					{
						_view?.SetScrollToHorizontal();
					}
					else
					{
						_view?.SetScrollToHorizontal();
					}
				}
			}
		}

		
		private void OnDescriptionChanged()
		{
			DescriptionChanged?.Invoke(this, EventArgs.Empty);
		}

		private void RefreshIsValid()
		{
			// A null model counts as valid, so an empty selector shows no error; otherwise the
			// model's own IsValid is used.
			IsValid = Model == null || Model.IsValid;
		}

		private void DoRefresh()
		{
			// Editing is offered only when there is a model to edit.
			CanEdit = Model != null;
			RefreshDescription();
			RefreshIsValid();
		}
		
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
			// Unlike Edit, Locate copies no visibility flags and uses the default dialog settings
			// from the IoC window manager.
			return Fs.MessageLoop.InvokeAsync(() =>
			{
				AddressEditorPopupView = _resolver.Resolve<AddressEditorPopupViewModel>();
				AddressEditorPopupView.Model = Model;
                // Showing the dialog is queued rather than run inline, so this lambda can return
                // the popup's Locate task before the modal dialog blocks.
                Fs.MessageLoop.InvokeAsyncAndForget(() =>
                {
                    IoC.Get<IWindowManager>().ShowDialog(AddressEditorPopupView, settings: FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
                    RefreshIsValid();
                    RefreshDescription();
                });

				// The popup's Locate completes once its view attaches inside the queued dialog.
				return AddressEditorPopupView.Locate(locatingContext, token, errorCallback);
			});
		}

		#endregion
	}
}
