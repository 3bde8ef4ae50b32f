/*
 * Wraps OutputSettingsUsageData in a CSLA object that holds two flags, OutputPosition and
 * OutputSize, plus a child NewAddressInfo for the output address. Load copies both flags and
 * builds the address child with its data type locked. Afterwards, whenever either flag changes,
 * the address's fixed length in words is recomputed from the pair. Its occupied words are then
 * refreshed, so the address range matches what the flags ask to output.
 */
#region usings

using System;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Model;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    /// <summary>
    /// 输出设置地址Info
    /// </summary>
    public class OutputSettingsUsageInfo : DataModelBase<OutputSettingsUsageInfo, OutputSettingsUsageData>
    {
        #region Fields
        public static readonly PropertyInfo<bool> OutputPositionProperty = RegisterProperty<bool>(c => c.OutputPosition);
        public static readonly PropertyInfo<bool> OutputSizeProperty = RegisterProperty<bool>(c => c.OutputSize);
        public static readonly PropertyInfo<NewAddressInfo> OutputAddressProperty = RegisterProperty<NewAddressInfo>(c => c.OutputAddress, RelationshipTypes.Child);

        private readonly IDependencyResolver _resolver;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputSettingsUsageInfo"/> class.
        /// </summary>
        /// <param name="resolver"></param>
        public OutputSettingsUsageInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Properties

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public bool OutputPosition
        {
            get { return GetProperty(OutputPositionProperty); }
            set { SetProperty(OutputPositionProperty, value); }
        }

        public bool OutputSize
        {
            get { return GetProperty(OutputSizeProperty); }
            set { SetProperty(OutputSizeProperty, value); }
        }

        /// <summary>
        /// 输出地址
        /// </summary>
        [NotNull]
        public NewAddressInfo OutputAddress
        {
            get { return GetProperty(OutputAddressProperty); }
            set { SetProperty(OutputAddressProperty, value); }
        }

        #endregion

        #region Method

        public OutputSettingsUsageInfo Load([NotNull]OutputSettingsUsageData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            using (BypassPropertyChecks)
            {
                OutputPosition = data.OutputPosition;
                OutputSize = data.OutputSize;
                // A new address child is resolved and loaded from data on each Load rather than
                // reused.
                OutputAddress = _resolver.Resolve<NewAddressInfo>().Load(data.OutputAddress, deviceService, addressLabelService, DataTypeCase.AllDataTypeAllBitCase, true);
                // Locks the data type of the freshly loaded address.
                OutputAddress.IsDataTypeEditable = false;
            }
            return this;
        }

        /// <summary>
        /// Hooks CSLA's change notification so the flag setters need no extra code. The base runs
        /// first, so normal change handling is complete before the address is adjusted.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == OutputSizeProperty || property == OutputPositionProperty)
            {
                UpdateOutputAddressOccupiedWords();
            }
        }

        /// <summary>
        /// Maps the two flags to a length: both on gives 4, exactly one on gives 2, neither gives
        /// 1. For example, OutputPosition on with OutputSize off sets the length to 2.
        /// </summary>
        private void UpdateOutputAddressOccupiedWords()
        {
            if (OutputPosition && OutputSize)
            {
                OutputAddress.FixedAddressLength = 4;
            }
            else if (OutputPosition || OutputSize)
            {
                OutputAddress.FixedAddressLength = 2;
            }
            else
            {
                OutputAddress.FixedAddressLength = 1;
            }

            // Must follow the length assignment, since it recomputes the occupied words from the
            // length just set.
            OutputAddress.UpdateOccupiedWordForFixedAddressLength();
        }

        #endregion
    }
}
