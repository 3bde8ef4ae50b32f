/*
 * Wraps DisplaySettingsWithoutPositionData as an editable model with three parts: a flag, an
 * optional output-settings child and a condition-control child. Load copies the flag and builds
 * the output-settings child only when the flag is set and the data contains one. It builds the
 * condition-control child on every load. Children are created through the resolver and loaded with
 * the same device and address-label services, and Load returns this so that it can be chained
 * after Resolve.
 */
using System;
using System.Windows.Controls;
using Csla;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Components.Common.OutputSettings;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Model;
using Torvoto.Annotations;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition
{
    public class DisplaySettingsWithoutPositionInfo : DataModelBase<DisplaySettingsWithoutPositionInfo, DisplaySettingsWithoutPositionData>
    {
        #region Constructors

        public DisplaySettingsWithoutPositionInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        #region Fields

        private readonly IDependencyResolver _resolver;
        #endregion
        #region Constants
        /// <summary>
        /// Unlike the two child properties below, this flag is registered without a relationship
        /// type.
        /// </summary>
        public static readonly PropertyInfo<bool> CanOutputSettingsProperty = RegisterProperty<bool>(c => c.CanOutputSettings);

        public bool CanOutputSettings
        {
            get { return GetProperty(CanOutputSettingsProperty); }
            set { SetProperty(CanOutputSettingsProperty, value); }
        }


        public static readonly PropertyInfo<OutputSettingsInfo> OutputSettingsProperty = RegisterProperty<OutputSettingsInfo>(c => c.OutputSettings, RelationshipTypes.Child);

        [CanBeNull]
        public OutputSettingsInfo OutputSettings
        {
            get { return GetProperty(OutputSettingsProperty); }
            set { SetProperty(OutputSettingsProperty, value); }
        }


        public static readonly PropertyInfo<ConditionControlInfo> ConditionControlProperty = RegisterProperty<ConditionControlInfo>(c => c.ConditionControl, RelationshipTypes.Child);
        [NotNull]
        public ConditionControlInfo ConditionControl
        {
            get { return GetProperty(ConditionControlProperty); }
            set { SetProperty(ConditionControlProperty, value); }
        }

        #endregion

        #region Functions

        public DisplaySettingsWithoutPositionInfo Load([NotNull]DisplaySettingsWithoutPositionData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            // Only data is null-checked here. The two services are passed straight on to the child
            // loads.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                CanOutputSettings = data.CanOutputSettings;
                // When the flag is off or the data has no output settings, the property is not
                // assigned and keeps its current value, which is null on a fresh instance.
                if (data.CanOutputSettings &&  data.OutputSettings != null)
                {
                    OutputSettings = _resolver.Resolve<OutputSettingsInfo>().Load(data.OutputSettings, deviceService, addressLabelService);
                }
                // Built on every load, which matches the NotNull annotation on the property.
                ConditionControl = _resolver.Resolve<ConditionControlInfo>().Load(data.ConditionControl, deviceService, addressLabelService);
               
            }
            return this;
        }

        #endregion
    }
}
