/*
 * Backs the extended-property configuration screen. The constructor reads environment state from
 * the current project: the operation-hint visibility, the USB host count, and whether the local
 * device is gimped. For a gimped device it forces the model's save target to UnSave. Opening the
 * view clears register ids that have no abbreviation and subscribes to local-device changes, which
 * refresh the hint visibility. Closing the view removes that subscription. The text-library
 * command writes the chosen item's id into a model property named by the command parameter.
 */
namespace FenviDor.HMI
{
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Torvoto.Obdetor.Commons.Windows.Commands;
    using FenviDor.HMI.DataSource;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Services;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Project;
    using FenviDor.View;

    using ICSharpCode.Core;

    public class ExtendedPropertyViewModel : ScreenBase<ExtendedPropertyInfo>
    {
        #region Fields

        private ExtendedPropertyView _view;
        private Visibility _toolTipVisibility;
        private int _usbCounts;
        private bool _isGimpedHmi;

        #endregion

        #region Constructors and Destructors

        public ExtendedPropertyViewModel(HMIConfigInfo model) : base(model.ExtendedPropertyInfo)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.ExtendedProperty.Name}");
            
            this.PublicWindowPositionCollection = ExtendedPropertyPublicWindowPositionCollection.Fetch();
            this.ToolTipVisibility = GetToolTipVisibility();
            // The count comes from the HMIConfigCollection entry whose ID matches the current
            // project's HMI id, and is 0 when no entry matches.
            this.UsbCounts = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == FsProjectService.CurrentProject.HMIInfo.ID)?.USBHostCount ?? 0;
            
            // A missing project, device or configuration anywhere in the chain yields null, which
            // the next line turns into false.
            var isGimped = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.GetLocalDevice()?.TryGetConfiguration()?.IsGimped ;
            this.IsGimpedHmi = isGimped ?? false;
            if (this.IsGimpedHmi)
            {
                // This runs on every construction, so a gimped device always ends with UnSave,
                // whatever value was stored before.
                this.Model.SaveTarget = HistoryDataSaveTarget.UnSave;
            }
        }

        #endregion
        #region Public Properties

        public ExtendedPropertyPublicWindowPositionCollection PublicWindowPositionCollection { get; private set; }

        public Visibility ToolTipVisibility
        {
            get
            {
                return this._toolTipVisibility;
            }
            private set
            {
                // Same-value writes are skipped, so bindings only see real changes; UsbCounts and
                // IsGimpedHmi follow the same rule.
                if (value == this._toolTipVisibility)
                {
                    return;
                }
                this._toolTipVisibility = value;
                this.NotifyOfPropertyChange(() => this.ToolTipVisibility);
            }
        }

        public int UsbCounts
        {
            get
            {
                return this._usbCounts;
            }
            set
            {
                if (value == this._usbCounts)
                {
                    return;
                }
                this._usbCounts = value;
                this.NotifyOfPropertyChange(() => this.UsbCounts);
            }
        }

        public bool IsGimpedHmi
        {
            get
            {
                return this._isGimpedHmi;
            }
            set
            {
                if (value == this._isGimpedHmi)
                {
                    return;
                }
                this._isGimpedHmi = value;
                this.NotifyOfPropertyChange(() => this.IsGimpedHmi);
            }
        }


        #endregion

        #region Public Methods and Operators

        private static Visibility GetToolTipVisibility()
        {
            // 如果是模拟HMI，不展示操作提示
            if (HmiServices.ProjectService.CurrentProject == null || HmiServices.ProjectService.CurrentProject.Services.DeviceService.GetLocalDevice()?.GetConfiguration().TpType != TPType.SimulatorType)
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }

        protected override object CreateView()
        {
            return this._view ?? new ExtendedPropertyView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // With no abbreviation, the register id is reset to 0; TrialHours gets the same
            // treatment below.
            if (string.IsNullOrEmpty(this.Model.TrialDeadline.Abbreviation))
            {
                this.Model.TrialDeadline.RegisterId = 0;
            }
            if (string.IsNullOrEmpty(this.Model.TrialHours.Abbreviation))
            {
                this.Model.TrialHours.RegisterId = 0;
            }
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                // Paired with the removal in OnViewClosed, so the handler only runs while the view
                // is open.
                HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged += this.DeviceService_LocalDeviceChanged;
            }
        }

        private void DeviceService_LocalDeviceChanged(object sender, LocalDeviceChangedEventArgs e)
        {
            this.ToolTipVisibility = GetToolTipVisibility();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject.Services.DeviceService.LocalDeviceChanged -= this.DeviceService_LocalDeviceChanged;
            }
        }

        #endregion
        #region Implicit Interface Implementation
        public string HelpContextKey => "ExtendedPropertiesConfig";

        #endregion

        #region Properties

        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public ICommand ChooseTextLibItemCommand => new DelegateCommand<string>(this.ChooseTextLibItem);

        #endregion

        #region Methods

        /// <summary>
        /// propertyName must name a public property of the model that accepts the item's id.
        /// </summary>
        private void ChooseTextLibItem(string propertyName)
        {
            var item = TextLibService.OpenTextLibAndReturnUserSelected();

            if (item != null)
            {
                PropertyInfo info = this.Model.GetType().GetProperty(propertyName);

                // Writing null first means the property always passes through a different value,
                // even when the same item is picked again.
                info.SetValue(this.Model, null, null);
                info.SetValue(this.Model, item.Id, null);
            }
        }

        #endregion
    }
}
