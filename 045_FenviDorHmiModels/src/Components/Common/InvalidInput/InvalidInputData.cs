/*
 * Models a component's invalid-input configuration and connects its single notification address to
 * the address search, replace and locating machinery. InvalidInputData loads from and saves to
 * InvalidInputDto and implements IInvalidInput; InvalidInputAddressProvider and
 * InvalidInputLocationManager work only through that interface. Both depend on the Notify flag:
 * when Notify is false, the address is not reported, not found and cannot be resolved. The
 * provider builds search locations with the InvalidInputLocationTable.Address frame, and the
 * location manager accepts that same frame, so a location produced by a search can be handed back
 * through ReplaceAddressCore.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.InvalidInput
{
    public class InvalidInputAddressProvider : AddressProvider
    {
        private readonly IInvalidInput _model;

        public InvalidInputAddressProvider(IInvalidInput model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Returns a new list that holds the notification address, wrapped as a writable address,
        /// when Notify is true, and an empty list otherwise.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Hmi.Address.IWritableAddress> GetAddresses()
        {
            var addresses = new System.Collections.Generic.List<Hmi.Address.IWritableAddress>();
            if (_model.Notify)
            {
                addresses.Add(new NewAddressToWriteableAddressAdapter(_model.NotificationAddress));
            }
            return addresses;
        }

        /// <summary>
        /// Appends the Address frame to the parent location, so each result carries the path that
        /// InvalidInputLocationManager.GetDataCore expects. With Notify false the result is an
        /// empty list and the filter is never applied.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<Hmi.Address.IAddress, bool> filter)
        {
            System.Collections.Generic.List<AddressSearchResult> results = new System.Collections.Generic.List<AddressSearchResult>();
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");
            if (_model.Notify)
            {
                results.AddRange(
                    AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.NotificationAddress),
                        parentLocation.AppendNew(InvalidInputLocationTable.Address), 
                        filter));
            }
            return results;

        }

        protected override Hmi.Address.IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Resolves the target address by walking locatingContext through a fresh
            // InvalidInputLocationManager over the same model, then lets options produce the
            // replacement.
            return options.Replace(new InvalidInputLocationManager(_model).GetData<Hmi.Address.IWritableAddress>(locatingContext));
        }
    }
    /// <summary>
    /// 非法输入配置类
    /// </summary>
    [Serializable]
    public class InvalidInputData : ReversableBusinessBase<InvalidInputData>, IInvalidInput
    {
        #region Properties
        /// <summary>
        /// 获取属性-输入非法动作
        /// </summary>
        public static readonly PropertyInfo<InvalidInputActions> ActionsProperty =
            RegisterProperty<InvalidInputActions>(c => c.Actions);

        /// <summary>
        /// 获取属性-输入非法动作
        /// </summary>
        public new InvalidInputActions Actions
        {
            get { return GetProperty(ActionsProperty); }
            set { SetProperty(ActionsProperty, value); }
        }

        /// <summary>
        /// 获取属性-异常时发出通知
        /// </summary>
        public static readonly PropertyInfo<bool> NotifyProperty =
            RegisterProperty<bool>(c => c.Notify);

        /// <summary>
        /// 获取属性-异常时发出通知
        /// </summary>
        public new bool Notify
        {
            get { return GetProperty(NotifyProperty); }
            set { SetProperty(NotifyProperty, value); }
        }

        /// <summary>
        /// 获取属性-通知地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> NotificationAddressProperty =
            RegisterProperty<AddressData>(c => c.NotificationAddress, RelationshipTypes.Child);

        /// <summary>
        /// 获取属性-通知地址
        /// </summary>
        public new AddressData NotificationAddress
        {
           get { return GetProperty(NotificationAddressProperty); }
            // The setter is private, so outside code changes the address through the returned
            // AddressData object rather than swapping it. The DTO constructor is the only place
            // shown that assigns it.
            private set { SetProperty(NotificationAddressProperty, value); }
        }

        /// <summary>
        /// 获取属性-通知地址
        /// </summary>
        Hmi.Address.INewAddress IInvalidInput.NotificationAddress
        {
            // The explicit implementation exposes the same child object to IInvalidInput consumers
            // as an INewAddress.
            get { return NotificationAddress; }
        }
        #endregion

        #region Constructor
        public InvalidInputData()
        {
        }

        public InvalidInputData([NotNull]InvalidInputDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                Actions = dto.Actions.FromDto();
                Notify = dto.Notify;
                // A DTO without an address leaves NotificationAddress null, whatever the Notify
                // value.
                NotificationAddress = dto.NotificationAddress != null ? new AddressData(dto.NotificationAddress) : null;
            }
        }

        #endregion

        #region SaveTo

        /// <summary>
        /// 模型保存数据方法
        /// </summary>
        [NotNull]
        public InvalidInputDto SaveTo()
        {
            return new InvalidInputDto
            {
                Actions = Actions.ToDto(),
                Notify = Notify,
                NotificationAddress = NotificationAddress?.SaveTo(),
            };
        }
        #endregion

        /// <summary>
        /// Adds NotificationAddressProperty, typed as ReferenceTypes.NewAddress, to the reference
        /// relations collected by the base class.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(
                NotificationAddressProperty,
                ReferenceTypes.NewAddress));
        }
    }

    #region LocationTable
    public class InvalidInputLocationManager : LocationManager
    {
        private readonly IInvalidInput _model;

        public InvalidInputLocationManager(IInvalidInput model)
        {
            if(model==null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Consumes one frame, which must be the Address frame; any other frame raises
        /// NotRecognizedLocationFrameException. With Notify false the lookup returns false. If
        /// Address was the last frame, the wrapped notification address is passed to getData when a
        /// callback is given, and true is returned. If frames remain, an AddressLocationManager
        /// resolves them inside the address. Example: a context of [Address] with Notify true
        /// returns true and delivers the adapter.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == InvalidInputLocationTable.Address)
            {
                if (_model.Notify)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if(getData!=null)
                            getData(new NewAddressToWriteableAddressAdapter(_model.NotificationAddress));
                        return true;
                    }
                    return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.NotificationAddress))
                        .TryGetData(locatingContext, getData);
                }
                return false;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }

    public class InvalidInputLocationTable
    {
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }
    }
    #endregion
}
