/*
 * Hosts the display-setting editors for a model that carries display settings plus a condition, as
 * a conductor with one active child screen. The constructor wraps Model.DisplaySettingInfo in a
 * DisplaySettingViewModel right away. The settings-without-position child is built later, in
 * OnInitialize or Locate. Each of those resolves a new child from IoC, loads its model from
 * Model.Settings using the current project's device and address-label services, copies
 * IsOutputVisible into CanOutputSettings, and activates it. Locate then hands the locating request
 * to that child. When no project is open, neither method builds a child.
 */
using System;
using Torvoto.Infrastructure;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Csla.Core;
using System.Linq.Expressions;
using Csla;
using FenviDor;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.Components.Parts
{
    public class DisplaySettingsWithConditionViewModel : ConductorWithModel<object, DisplaySettingsWithConditionModelInfo>, ILocator
    {
        #region construction

        /// <summary>
        /// IsHeightEnabled starts true. Model must be assigned before DisplaySettingViewModel is
        /// built, because that call reads Model.DisplaySettingInfo. isOutputVisible is only stored
        /// here and reaches a child when OnInitialize or Locate loads one. Setting IsOutputVisible
        /// later does not update a child that already exists.
        /// </summary>
        public DisplaySettingsWithConditionViewModel(DisplaySettingsWithConditionModelInfo model,bool isOutputVisible = false)
        {
            _isHeightEnabled = true;
            DisplayName = "${res:FenviDor.Components.Graphicses.TableSettingView.DisplaySettings}".Parse();
            Model = model;
            DisplaySettingViewModel = new DisplaySettingViewModel(Model.DisplaySettingInfo);
            IsOutputVisible = isOutputVisible;
        }

        #endregion

        #region Private

        private DisplaySettingViewModel _displaySettingViewModel;
        private bool _isOutputVisible;
        private DisplaySettingsWithoutPositionViewModel _settingsWithoutPosition;

        #endregion

        #region BindingProperty
        /// <summary>
        /// Recomputed from the model through ModelHelper on every read. This class raises no change
        /// notification for it.
        /// </summary>
        public string ValidationErrorMessages
        {
            get
            {
                return ModelHelper.GetValidationErrorMessages(Model);
            }
        }

        public DisplaySettingViewModel DisplaySettingViewModel
        {
            get { return _displaySettingViewModel; }
            set
            {
                _displaySettingViewModel = value;
                NotifyOfPropertyChange(() => DisplaySettingViewModel);
            }
        }

        private bool _isHeightEnabled;

        public bool IsHeightEnabled
        {
            get { return _isHeightEnabled; }
            set
            {
                _isHeightEnabled = value;
                NotifyOfPropertyChange(() => IsHeightEnabled);
            }
        }

        public bool IsOutputVisible
        {
            get { return _isOutputVisible; }
            set
            {
                // Assigning the current value again returns early, so no notification is raised.
                if (value == _isOutputVisible) return;
                _isOutputVisible = value;
                NotifyOfPropertyChange(() => IsOutputVisible);

            }
        }
        public DisplaySettingsWithoutPositionViewModel SettingsWithoutPosition
        {
            get { return _settingsWithoutPosition; }
            set
            {
                // The static object.Equals comparison accepts null on either side, so clearing to
                // null when already null is also a no-op.
                if (Equals(value, _settingsWithoutPosition)) return;
                _settingsWithoutPosition = value;
                NotifyOfPropertyChange(() => SettingsWithoutPosition);
            }
        }
        #endregion
        #region Override
        public override object GetView(object context = null)
        {
            return new DisplaySettingsWithConditionView();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // With no current project the null-conditional gives a null container.
            var serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;

            // In that case SettingsWithoutPosition stays unset and nothing is activated.
            if (serviceContainer == null) return;

            SettingsWithoutPosition = IoC.Resolve<DisplaySettingsWithoutPositionViewModel>();
            SettingsWithoutPosition.Model = IoC.Resolve<DisplaySettingsWithoutPositionInfo>().Load(
               Model.Settings,
               serviceContainer.DeviceService,
               serviceContainer.AddressLabelService);

            // Load may yield a null model. The output flag is then skipped, but the child is still
            // activated.
            if (SettingsWithoutPosition.Model != null)
            {
                SettingsWithoutPosition.Model.CanOutputSettings = IsOutputVisible;
            }
            ActivateItem(SettingsWithoutPosition);

        }
        #endregion

        #region HelpContextKey

        public string HelpContextKey
        {
            get { return "DisplaySettingsWithConditions"; }
        }

        #endregion

        /// <summary>
        /// A fresh child is resolved and loaded on every call rather than reusing the one from
        /// OnInitialize. It replaces SettingsWithoutPosition and becomes the active item before
        /// locating is forwarded. With no project, an already completed task is returned and
        /// errorCallback is not used.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;

            if (serviceContainer == null) return TaskExtensions.FromResult();

            var vm = IoC.Resolve<DisplaySettingsWithoutPositionViewModel>();
            vm.Model = IoC.Resolve<DisplaySettingsWithoutPositionInfo>().Load(
                Model.Settings,
                serviceContainer.DeviceService,
                serviceContainer.AddressLabelService);

            if (vm.Model != null)
            {
                vm.Model.CanOutputSettings = IsOutputVisible;
            }
            SettingsWithoutPosition = vm;
            ActivateItem(SettingsWithoutPosition);

            // The returned task is the child's own locating task, so the caller waits for the
            // child to finish.
            return vm.Locate(locatingContext, token, errorCallback);
        }
    }
}
