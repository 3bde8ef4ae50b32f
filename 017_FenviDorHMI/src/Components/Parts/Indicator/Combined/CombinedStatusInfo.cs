/*
 * Editable model for a combined-status indicator setting. It wraps CombinedStatusData and exposes
 * a child word condition, a blink type and a blink rate. Load copies the blink values from the
 * data and builds the condition through the resolver, with property checks bypassed while it does
 * so. After loading, every change to BlinkType resets BlinkRate. The condition is also exposed
 * through ICombinedStatus as an IWordCondition.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;
using FenviDor.Models.HMI;
using WordConditionInfo = FenviDor.Hmi.Components.Common.Condition.WordConditionInfo;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    public class CombinedStatusInfo
        : DataModelBase<CombinedStatusInfo, CombinedStatusData>
        , Hmi.Components.Parts.SwitchPart.IndicatorProperty.ICombinedStatus
    {
        /// <summary>
        /// It is registered with RelationshipTypes.Child, so CSLA treats the condition object as a
        /// child of this model rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<WordConditionInfo> ConditionProperty =
            RegisterProperty<WordConditionInfo>(c => c.Condition, RelationshipTypes.Child);

        public static readonly PropertyInfo<Components.Parts.SwitchPart.BlinkType> BlinkTypeProperty =
            RegisterProperty<Components.Parts.SwitchPart.BlinkType>(c => c.BlinkType);

        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);

        private readonly IDependencyResolver _resolver;


        /// <summary>
        /// Although marked NotNull, it is assigned only in Load; before that it holds the property
        /// default. The new modifier hides a base member with the same name.
        /// </summary>
        [NotNull]
        public new WordConditionInfo Condition
        {
            get { return GetProperty(ConditionProperty); }
            private set { SetProperty(ConditionProperty, value); }
        }

        public Components.Parts.SwitchPart.BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }


        /// <summary>
        /// Explicit interface implementation that returns the same condition instance, typed as
        /// IWordCondition.
        /// </summary>
        Graphicses.GraphicsConditionSetting.WordCondition.IWordCondition
            Components.Parts.SwitchPart.IndicatorProperty.ICombinedStatus.Condition
        {
            get { return Condition; }
        }


        public CombinedStatusInfo([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }



        [NotNull]
        public CombinedStatusInfo Load(
            [NotNull]CombinedStatusData data, 
            DataType dataType, 
            object minimum, 
            object maximum, 
            [NotNull]IDeviceService deviceService, 
            [NotNull]IAddressLabelService addressLabelService,
            DataTypeCase dataTypeCase)
        {
            if (data == null){ throw new ArgumentNullException("data"); }
            if (deviceService == null){ throw new ArgumentNullException("deviceService"); }
            if (addressLabelService == null){ throw new ArgumentNullException("addressLabelService"); }

            Data = data;
            // Inside BypassPropertyChecks, the stored values are copied without running the rule
            // in PropertyHasChanged or raising change notifications.
            using (BypassPropertyChecks)
            {
                BlinkType = data.BlinkType;
                BlinkRate = data.BlinkRate;
                // A freshly resolved WordConditionInfo is loaded with the stored condition, the
                // data type, the range limits and the data type case passed to Load.
                Condition = _resolver.Resolve<WordConditionInfo>().Load(
                    data.Condition, dataType, deviceService, addressLabelService, minimum, maximum, dataTypeCase, true);
            }

            return this;
        }


        /// <summary>
        /// Changing BlinkType overrides BlinkRate: None gives 0 and every other blink type gives 5.
        /// For example, a rate of 2 becomes 5 when a blink type other than None is chosen. Setting
        /// BlinkRate re-enters this method for BlinkRateProperty, which only takes the base path.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == BlinkTypeProperty)
            {
                BlinkRate = BlinkType == Components.Parts.SwitchPart.BlinkType.None ? 0 : 5;
            }

            base.PropertyHasChanged(property);
        }
    }
}
