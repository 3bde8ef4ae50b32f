/*
 * Holds an MQTT connection's status and control address pair, each with its own enable flag, as a
 * CSLA child object, and moves the values to and from a ConnectionConfigAddressDto. CreateAsChild
 * and FetchAsChild go through the data portal, which runs Child_Create to set defaults or
 * Child_Fetch to copy a DTO in. Save copies the values back into a DTO that the caller supplies.
 * Both addresses are AddressInfo child objects, so the nested fields are read and written by
 * AddressInfo's own FetchAsChild and Save.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Hmi;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Models.HMI;
using FenviDor.Model;

namespace FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig
{
    /// <summary>
    /// Each property reads and writes through its registered static PropertyInfo, so CSLA tracks
    /// changes and applies rules to any set made outside BypassPropertyChecks.
    /// </summary>
    public class ConnectionConfigAddressInfo : XmlModelBase<ConnectionConfigAddressInfo>
    {
        #region Property
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 是否启用状态地址
        /// </summary>
        public bool IsStatusAddress
        {
            get { return GetProperty(IsStatusAddressProperty); }
            set { SetProperty(IsStatusAddressProperty, value); }
        }

        /// <summary>
        /// 状态地址
        /// </summary>
        public AddressInfo StatusAddress
        {
            get { return GetProperty(StatusAddressProperty); }
            set { SetProperty(StatusAddressProperty, value); }
        }

        /// <summary>
        /// 是否启用控制地址
        /// </summary>
        public bool IsControlAddress
        {
            get { return GetProperty(IsControlAddressProperty); }
            set { SetProperty(IsControlAddressProperty, value); }
        }

        /// <summary>
        /// 控制地址
        /// </summary>
        public AddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }


        #endregion

        #region Property  Define PropertyInfo
        /// <summary>
        /// Id
        /// </summary>
        public static readonly PropertyInfo<Guid> IdProperty =
            RegisterProperty<Guid>(c => c.Id);

        /// <summary>
        /// 是否启用状态地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsStatusAddressProperty =
            RegisterProperty<bool>(c => c.IsStatusAddress);

        /// <summary>
        /// 状态地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StatusAddressProperty =
            RegisterProperty<AddressInfo>(c => c.StatusAddress);

        /// <summary>
        /// 是否启用控制地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsControlAddressProperty =
            RegisterProperty<bool>(c => c.IsControlAddress);

        /// <summary>
        /// 控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ControlAddress);

        #endregion

        /// <summary>
        /// 添加变量时获取
        /// </summary>
        public static ConnectionConfigAddressInfo CreateAsChild()
        {
            // The data portal calls the private Child_Create below to fill in the defaults before
            // the new child is returned.
            return DataPortal.CreateChild<ConnectionConfigAddressInfo>();
        }

        /// <summary>
        /// 默认数据
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running rules or
            // authorization on each setter.
            using (BypassPropertyChecks)
            {
                Id = Guid.Empty;
                IsStatusAddress = false;
                // Both addresses start as new AddressInfo children with the data-type field
                // hidden, so a freshly created instance has non-null addresses that Save can write
                // from.
                StatusAddress = AddressInfo.CreateAsChild();
                StatusAddress.DataTypeIsVisible = false;
                IsControlAddress = false;
                ControlAddress = AddressInfo.CreateAsChild();
                ControlAddress.DataTypeIsVisible = false;
            }
            // The base call runs after the defaults are assigned, so the base class finishes
            // creation with them in place.
            base.Child_Create();
        }

        public static ConnectionConfigAddressInfo FetchAsChild(ConnectionConfigAddressDto connectionConfigAddressDto)
        {
            // The DTO is forwarded to the private Child_Fetch, which copies its fields into the
            // new child.
            return DataPortal.FetchChild<ConnectionConfigAddressInfo>(connectionConfigAddressDto);
        }

        /// <summary>
        /// 子对象获取
        /// </summary>
        /// <param name="connectionConfigAddressDto"></param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(ConnectionConfigAddressDto connectionConfigAddressDto)
        {
            if (connectionConfigAddressDto == null)
                throw new ArgumentNullException("connectionConfigAddressDto");

            using (BypassPropertyChecks)
            {
                Id = connectionConfigAddressDto.Id;
                IsStatusAddress = connectionConfigAddressDto.IsStatusAddress;
                // A null nested address in the DTO leaves StatusAddress unassigned instead of
                // creating one, and ControlAddress below works the same way.
                if (connectionConfigAddressDto.StatusAddress != null)
                { StatusAddress = AddressInfo.FetchAsChild(connectionConfigAddressDto.StatusAddress); }
                IsControlAddress = connectionConfigAddressDto.IsControlAddress;
                if (connectionConfigAddressDto.ControlAddress != null)
                { ControlAddress = AddressInfo.FetchAsChild(connectionConfigAddressDto.ControlAddress); }

            }
        }
        public void Save(ConnectionConfigAddressDto connectionConfigAddressDto)
        {
            // Save writes into the given DTO instead of returning a new one, so the caller owns
            // the DTO and must pass an instance.
            connectionConfigAddressDto.Id = Id;
            connectionConfigAddressDto.IsStatusAddress = IsStatusAddress;
            // A DTO with no nested status address is given a new AddressInfoDto, so
            // StatusAddress.Save has a target to fill.
            if (connectionConfigAddressDto.StatusAddress == null)
            {
                connectionConfigAddressDto.StatusAddress = new AddressInfoDto();
            }
            if (connectionConfigAddressDto.StatusAddress != null)
            {
                StatusAddress.Save(connectionConfigAddressDto.StatusAddress);
            }
            // The control address gets the same treatment: a missing nested DTO is created before
            // ControlAddress writes into it.
            if (connectionConfigAddressDto.ControlAddress == null)
            {
                connectionConfigAddressDto.ControlAddress = new AddressInfoDto();
            }
            connectionConfigAddressDto.IsControlAddress = IsControlAddress;
            if (connectionConfigAddressDto.ControlAddress != null)
            {
                ControlAddress.Save(connectionConfigAddressDto.ControlAddress);
            }
        }
    }
}
