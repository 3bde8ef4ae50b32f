/*
 * Drives the dialog that edits one MQTT monitor point. OnInitialize binds an address sub-view to
 * the model's address, runs the model's rules and then begins a transaction. When the dialog
 * closes, OnDeactivate commits that transaction after Ok, and otherwise disposes it and reloads
 * the model. Between these steps, changes to the model or its raw address rebuild the address view
 * or call Model.NotifyChanged, and every change re-evaluates CanOk.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMI.mqtt;
using FenviDor.Hmi.Mqtt;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.Hmi.Models.Mqtt;
using Reversible;

namespace FenviDor.Hmi.Mqtt
{
    /// <summary>
    /// Mqtt数据点 vm
    /// </summary>
    public sealed class MqttMonitorPointViewModel : ConductorDialog<object, MqttMonitorPointInfo>.Collection.OneActive
    {
        private readonly IDependencyResolver _resolver;
        private Transaction _transaction;
        private AddressViewModel _addressView;
        private DataTypeCollection _dataTypeCollection;

        /// <summary>
        /// 地址
        /// </summary>
        public AddressViewModel AddressView
        {
            get => _addressView;
            set
            {
                // Equal values return early, so no change notification is raised.
                if (Equals(value, _addressView)) return;
                _addressView = value;
                NotifyOfPropertyChange(() => AddressView);
            }
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataTypeCollection DataTypeCollection
        {
            get => _dataTypeCollection;
            set
            {
                if (Equals(value, _dataTypeCollection)) return;
                _dataTypeCollection = value;
                NotifyOfPropertyChange(() => DataTypeCollection);
            }
        }

        public MqttMonitorPointViewModel(IDependencyResolver resolver)
        {
            // The title is a localized resource text, and the resolver is kept for creating
            // address views later.
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.Point}");
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            //数据类型初始化
            DataTypeCollection = DataTypeCollection.Fetch();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            //地址设置
            AddressView = _resolver.Resolve<AddressViewModel>();
            AddressView.Model = Model.Address;
            AddressView.Model.ShowIndex = false;
            ActivateItem(AddressView);
            // Rules are checked before the user edits anything, so CanOk reflects the starting
            // values.
            Model.CheckRules();
            // The transaction starts after the address view is set up and the rules are checked,
            // and it is finished in OnDeactivate.
            _transaction = Transaction.Begin("point");
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Only a real close ends the transaction, so a deactivation without close leaves it
            // open.
            if (close)
            {
                // DialogResult is true after Ok. Cancel or any other close disposes the
                // transaction without committing and then calls Model.Reload.
                if (DialogResult == true)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
        }

        /// <summary>
        /// 模型变化
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            // Reactions wait until OnInitialize has run, since AddressView is created there.
            if (IsInitialized)
            {
                // A changed address type gets a new AddressViewModel bound to Model.Address, which
                // becomes the active item, so the address editor is rebuilt.
                if (e.PropertyName == MqttMonitorPointInfo.AddressTypeProperty.Name)
                {
                    AddressView = _resolver.Resolve<AddressViewModel>();
                    AddressView.Model = Model.Address;
                    AddressView.Model.ShowIndex = false;
                    ActivateItem(AddressView);
                }
                // Switching label mode or changing the chosen label calls Model.NotifyChanged.
                if (e.PropertyName == NewAddressInfo.IsLabelAddressProperty.Name ||
                    e.PropertyName == NewAddressInfo.AddressLabelIdProperty.Name)
                {
                    Model.NotifyChanged();
                }
            }
            // CanOk is re-raised on every model change, even before initialization, so the Ok
            // button follows Model.IsValid.
            NotifyOfPropertyChange(() => CanOk);
        }

        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            if (IsInitialized)
            {
                // Only changes to the register, main address or sub address of a raw address call
                // Model.NotifyChanged. Other child changes just refresh CanOk.
                if (e.ChildObject is AddressRawInfo)
                {
                    if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterInstanceProperty.Name
                        || e.PropertyChangedArgs.PropertyName == AddressRawInfo.MainAddressProperty.Name
                        || e.PropertyChangedArgs.PropertyName == AddressRawInfo.SubAddressProperty.Name)
                    {
                        Model.NotifyChanged();
                    }
                }
            }
            NotifyOfPropertyChange(() => CanOk);
        }

        /// <summary>
        /// Enables the Ok action only while the model passes its rules.
        /// </summary>
        public bool CanOk => Model.IsValid;

        /// <summary>
        /// Closing with true leads OnDeactivate to commit the transaction.
        /// </summary>
        public void Ok()
        {
            TryClose(true);
        }

        /// <summary>
        /// Closing with false leads OnDeactivate to dispose the transaction and reload the model.
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
