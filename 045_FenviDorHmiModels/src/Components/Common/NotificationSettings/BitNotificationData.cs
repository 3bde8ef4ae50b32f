/*
 * Holds one bit-triggered notification (an address, a notify action and a pulse interval) and
 * converts it to and from its DTO. NotificationSettingsAddressProvider works on a notification
 * settings model and exposes the bit and word addresses whose trigger flag is on, for listing, for
 * filtered search under a parent location, and for replacement. The search builds each location as
 * the parent plus a notification frame plus an address frame. These are the same frames
 * NotificationSettingsLocationManager dequeues, so ReplaceAddressCore can resolve a location that
 * a search returned back to its address.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.NotificationSettings
{
    /// <summary>
    /// ビットアドレス通知設定
    /// </summary>
    [Serializable]
    public class BitNotificationData : ReversableBusinessBase<BitNotificationData>, IBitNotificationData, INotificationAddress
    {
        /// <summary>
        /// <see cref="Address"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty =
            RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// ビットアドレスを取得または設定します。
        /// </summary>
        [NotNull]
        public AddressData Address
        {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }

        /// <summary>
        /// <see cref="NotifyAction"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> NotifyActionProperty =
            RegisterProperty<BitNotifyActionType>(c => c.NotifyAction);

        /// <summary>
        /// 通知動作を取得または設定します。
        /// </summary>
        public BitNotifyActionType NotifyAction
        {
            get => GetProperty(NotifyActionProperty);
            set => SetProperty(NotifyActionProperty, value);
        }

        /// <summary>
        /// <see cref="PulseInterval"/> のプロパティ情報を表現します。
        /// </summary>
        public static readonly PropertyInfo<int> PulseIntervalProperty =
            RegisterProperty<int>(c => c.PulseInterval);

        /// <summary>
        /// パルス間隔を取得または設定します。
        /// </summary>
        public int PulseInterval
        {
            get => GetProperty(PulseIntervalProperty);
            set => SetProperty(PulseIntervalProperty, value);
        }

        /// <summary>
        /// Explicit interface member that hands out the same AddressData as INewAddress, so callers
        /// working through INotificationAddress never see the concrete type.
        /// </summary>
        INewAddress INotificationAddress.Address => Address;
        
        /// <summary>
        /// DTOから復元するファクトリメソッド
        /// </summary>
        /// <param name="dto"></param>
        public BitNotificationData(BitNotificationDto dto)
        {
            // BypassPropertyChecks makes the CSLA setters skip business rules and authorization
            // while the fields are loaded from the DTO, and it ends when the using block is
            // disposed.
            using (BypassPropertyChecks)
            {
                Address = new AddressData(dto.Address);
                NotifyAction = BitNotifyActionTypeExtension.FromDto(dto.NotifyAction);
                PulseInterval = dto.PulseInterval;
            }
        }

        /// <summary>
        ///     DTOに変換します。
        /// </summary>
        /// <returns></returns>
        public BitNotificationDto SaveTo()
        {
            // Mirrors the DTO constructor field by field, so a save followed by a load keeps all
            // three values; Address is marked NotNull and is dereferenced here.
            return new BitNotificationDto
            {
                Address = Address.SaveTo(),
                NotifyAction = NotifyAction.ToDto(),
                PulseInterval = PulseInterval,
            };
        }
        
        /// <inheritdoc/>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // After the relations the base type adds, Address is listed as a NewAddress reference
            // relation of this object.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }
    }



    public class NotificationSettingsAddressProvider : AddressProvider
    {
        private readonly INotificationSettingsData _model;

        /// <inheritdoc />
        public NotificationSettingsAddressProvider([NotNull] INotificationSettingsData model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Only settings whose trigger flag is on contribute: with both flags on the list is
            // bit address then word address, and with neither it is empty. A flag that is on
            // assumes its matching notification is set, because its Address is read directly.
            var ret = new List<IWritableAddress>();

            if (_model.IsTriggerBit)
            {
                ret.Add(new NewAddressToWriteableAddressAdapter(_model.BitNotification.Address));
            }
            if (_model.IsTriggerWord)
            {
                ret.Add(new NewAddressToWriteableAddressAdapter(_model.WordNotification.Address));
            }


            return ret;
        }

        /// <inheritdoc />
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation, Func<IAddress, bool> filter)
        {
            var ret = new List<AddressSearchResult>();

            // The result list is created first, but the null check still runs before any search,
            // so a null parent throws without searching.
            if (parentLocation == null)
            {
                throw new ArgumentNullException(nameof(parentLocation));
            }


            if (_model.IsTriggerBit)
            {
                // Location = parent + BitNotification frame + BitAddress frame;
                // NotificationSettingsLocationManager expects exactly this order when resolving
                // it.
                ret.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.BitNotification.Address),
                    parentLocation.AppendNew(NotificationSettingsLocationTable.BitNotification).AppendNew(NotificationSettingsLocationTable.BitAddress),
                    filter));
            }

            if (_model.IsTriggerWord)
            {
                ret.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.WordNotification.Address),
                    parentLocation.AppendNew(NotificationSettingsLocationTable.WordNotification).AppendNew(NotificationSettingsLocationTable.WordAddress),
                    filter));
            }


            return ret;
        }

        /// <inheritdoc />
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // Resolves the context back to the writable address it names through the location
            // manager, then lets the options produce the replacement from that address.
            var address = new NotificationSettingsLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(address);
        }
    }
}
