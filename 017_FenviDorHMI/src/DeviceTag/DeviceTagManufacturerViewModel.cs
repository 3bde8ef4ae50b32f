/*
 * Backs the add-device dialog. It holds a DeviceTagManufacturerInfo and keeps two cascading lists
 * in step with it: manufacturers for the current device type, and PLCs for the current
 * manufacturer, both fetched from the project's device configuration service. Changing the device
 * type reloads manufacturers and restores the manufacturer and PLC last chosen for that type,
 * which are kept in separate Serial and EtherNet fields. Changing the manufacturer reloads the PLC
 * list and picks its first key, and changing the PLC records it. Ok and Cancel close the dialog
 * with true or false.
 */
using System;
using Caliburn.Micro;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Project;
using Torvoto.Annotations;

namespace FenviDor.Hmi.DeviceTag
{
    public sealed class DeviceTagManufacturerViewModel : ScreenWithModel<DeviceTagManufacturerInfo>
    {
        private readonly IHmiProject _project;
        /// <summary>
        /// Builds the model and both lists right away, so the dialog is already filled in before it
        /// is shown.
        /// </summary>
        public DeviceTagManufacturerViewModel([NotNull]IHmiProject project,HmiDeviceType deviceType)
        {
            if (project == null) throw new ArgumentNullException("project");
            _project = project ;
            InitDataSource(deviceType);           
            DisplayName = StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.DeviceTagManufacturerViewModel.Title}");
        }

        private void InitDataSource(HmiDeviceType deviceType)
        {
            
            Model = new DeviceTagManufacturerInfo().Load(deviceType);
            Manufacturers = _project.Services.DeviceConfigurationService.GetManufacturers(Model.DeviceType);
            // Expects the service to return at least one manufacturer for the type; First throws
            // otherwise.
            Model.SelectedManufacturer = Manufacturers.First().Key;
            SetDefaultPlcs();
            // Takes the first key of the freshly built PLC list, where the -1 placeholder was the
            // first entry inserted.
            Model.SelectPlc = Plcs.First().Key;
            // Records the starting choices as the last ones for the starting type. Types other
            // than Serial and EtherNet record nothing.
            switch (deviceType)
            {
                case HmiDeviceType.Serial:
                    _lastSerialPlc = Model.SelectPlc;
                    _lastSerialManufacturer = Model.SelectedManufacturer;
                    break;
                case HmiDeviceType.EtherNet:
                    _lastEtherNetPlc = Model.SelectPlc;
                    _lastEtherNetManufacturer = Model.SelectedManufacturer;
                    break;
            }
        }

        private IDictionary<string, string> _manufacturers;
        public IDictionary<string, string> Manufacturers
        {
            get { return _manufacturers; }
            set
            {
                if (_manufacturers == value) return;
                _manufacturers = value;
                NotifyOfPropertyChange(() => Manufacturers);
            }
        }

        private ObservableDictionary<int,string> _plcs;
        public ObservableDictionary<int,string> Plcs
        {
            get { return _plcs; }
            set
            {
                if (_plcs == value) return;
                _plcs = value;
                NotifyOfPropertyChange(() => Plcs);
            }
        }

        private string _lastSerialManufacturer;
        private string _lastEtherNetManufacturer;
        /// <summary>
        /// -1 means no PLC has been remembered yet for that type, matching the placeholder key in
        /// Plcs.
        /// </summary>
        private int _lastSerialPlc = -1;
        private int _lastEtherNetPlc = -1;
        /// <summary>
        /// True only while a device-type switch is being applied.
        /// </summary>
        private bool _deviceTypeChanged;
        /// <summary>
        /// Reacts to model changes by property name. Writes made inside a branch raise this handler
        /// again, so the branches are written with that re-entry in mind.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (Model == null) return;
            if (e.PropertyName == DeviceTagManufacturerInfo.DeviceTypeProperty.Name)
            {
                // Setting SelectedManufacturer and SelectPlc below re-enters this handler. The
                // flag makes those nested calls return early, so they neither rebuild Plcs nor
                // overwrite the remembered values mid-switch.
                _deviceTypeChanged = true ;
                Manufacturers = _project.Services.DeviceConfigurationService.GetManufacturers(Model.DeviceType);
                switch(Model.DeviceType)
                {
                    case HmiDeviceType.Serial:
                        Model.SelectedManufacturer = string.IsNullOrEmpty(_lastSerialManufacturer)
                            ? Manufacturers.First().Key
                            : _lastSerialManufacturer;
                        _lastSerialManufacturer = Model.SelectedManufacturer;
                        SetDefaultPlcs();
                        // Example: the user picks PLC 3 on Serial, switches to EtherNet, then back
                        // to Serial. _lastSerialPlc is 3, so 3 is reselected instead of the list's
                        // first key.
                        Model.SelectPlc = _lastSerialPlc == -1 ? Plcs.First().Key : _lastSerialPlc;
                        break;
                    case HmiDeviceType.EtherNet:
                        Model.SelectedManufacturer = string.IsNullOrEmpty(_lastEtherNetManufacturer)
                            ? Manufacturers.First().Key
                            : _lastEtherNetManufacturer;
                        _lastEtherNetManufacturer = Model.SelectedManufacturer;
                        SetDefaultPlcs();
                        Model.SelectPlc = _lastEtherNetPlc == -1 ? Plcs.First().Key : _lastEtherNetPlc;
                        break;
                }
                _deviceTypeChanged = false;
            }
            // A user change of manufacturer rebuilds the PLC list and resets the PLC to its first
            // key. That SelectPlc write re-enters this handler and is recorded by the branch below
            // as the last PLC for the type.
            if (e.PropertyName == DeviceTagManufacturerInfo.SelectedManufacturerProperty.Name)
            {
                if (_deviceTypeChanged) return;
                SetDefaultPlcs();
                switch (Model.DeviceType)
                {
                    case HmiDeviceType.Serial:
                        _lastSerialManufacturer = Model.SelectedManufacturer;
                        Model.SelectPlc = Plcs.First().Key;
                        break;
                    case HmiDeviceType.EtherNet:
                        _lastEtherNetManufacturer = Model.SelectedManufacturer;
                        Model.SelectPlc = Plcs.First().Key;
                        break;
                }
            }
            if (e.PropertyName == DeviceTagManufacturerInfo.SelectPlcProperty.Name)
            {
                if (_deviceTypeChanged) return;
                switch (Model.DeviceType)
                {
                    case HmiDeviceType.Serial:
                        _lastSerialPlc = Model.SelectPlc;
                        break;
                    case HmiDeviceType.EtherNet:
                        _lastEtherNetPlc = Model.SelectPlc;
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces Plcs with a new dictionary instead of clearing the old one, so the Plcs change
        /// notification fires. The new dictionary starts with -1 mapped to an empty string, then
        /// receives the devices for the current manufacturer and type.
        /// </summary>
        private void SetDefaultPlcs()
        {
            if (Model == null) return;
            var items = _project.Services.DeviceConfigurationService.GetHmiDevicesByManufacture(Model.SelectedManufacturer, Model.DeviceType);
            Plcs = new ObservableDictionary<int, string> {{-1, string.Empty}};
            Plcs.AddRange(items);
        }

        /// <summary>
        /// Closes with a true result. The caller then reads Model.SelectPlc and Model.DeviceType.
        /// </summary>
        public void Ok()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
