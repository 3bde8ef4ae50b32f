/*
 * Wraps a bit logic condition record as a CSLA business object that exposes an address and a bit
 * status. The resolver passed to the constructor creates the child address object. Load must be
 * called before the properties are used. It stores the record, copies the bit status and loads the
 * address in the Bit data type case. All of this runs inside BypassPropertyChecks, so CSLA runs no
 * business rules and raises no change notifications while the values are filled. Load returns the
 * same instance, so callers can resolve and load in one expression.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

#pragma warning disable 108

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    /// <summary>
    /// Bit Logic Condition Info
    /// </summary>
    public class BitLogicConditionInfo : DataModelBase<BitLogicConditionInfo, BitLogicConditionData>
    {
        #region Public Properties

        [NotNull]
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        public BitStatusType BitStatus
        {
            get { return GetProperty(BitStatusProperty); }
            set { SetProperty(BitStatusProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The resolver is kept so that Load can create a new address object each time it runs.
        /// </summary>
        public BitLogicConditionInfo([NotNull] IDependencyResolver resolver)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        #endregion

        #region Public Method
                
        /// <summary>
        /// Only data is checked here; the device and address label services are passed straight on
        /// to the address load.
        /// </summary>
        public BitLogicConditionInfo Load([NotNull] BitLogicConditionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if(data == null) throw new ArgumentNullException(nameof(data));

            Data = data;
            using(BypassPropertyChecks)
            {
                BitStatus = data.BitStatus;
                // A new address object is resolved on every Load, so reloading replaces the
                // address child rather than updating it.
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address, deviceService, addressLabelService, DataTypeCase.Bit);
            }

            return this;
        }

        #endregion

        #region Property

        /// <summary>
        /// Registered as LazyLoad, so the address field may stay unset until Load assigns it.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty = RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.LazyLoad);

        public static readonly PropertyInfo<BitStatusType> BitStatusProperty = RegisterProperty<BitStatusType>(c => c.BitStatus);

        #endregion

        private readonly IDependencyResolver _resolver;        
    }
}
