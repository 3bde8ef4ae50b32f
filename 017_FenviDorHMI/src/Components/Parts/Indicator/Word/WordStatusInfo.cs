/*
 * Editable model for one word status entry of an indicator. It holds either a range-based word
 * condition or a bit condition, selected by ConditionType, along with blink settings and a data
 * type. Load copies the stored values and builds only the condition that matches the stored type.
 * After that, PropertyHasChanged keeps the model consistent. Changing ConditionType swaps which
 * child is set and parks the other in a private field, so switching back restores it. Changing
 * DataType pushes the new type into the active child. The services passed to Load are kept for
 * building a new word condition later.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    [Serializable]
    public class WordStatusInfo
        : DataModelBase<WordStatusInfo, WordStatusData>, 
        Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus
    {
        /// <summary>
        /// Selects which condition child is in use. Only Range and Bit are handled; any other value
        /// throws InvalidEnumArgumentException.
        /// </summary>
        public static readonly PropertyInfo<StateConditionType> ConditionTypeProperty =
            RegisterProperty<StateConditionType>(c => c.ConditionType);

        /// <summary>
        /// Set while ConditionType is Range and null while it is Bit.
        /// </summary>
        public static readonly PropertyInfo<WordConditionInfo> WordConditionProperty =
            RegisterProperty<WordConditionInfo>(c => c.WordCondition, RelationshipTypes.Child);

        /// <summary>
        /// Set while ConditionType is Bit and null while it is Range.
        /// </summary>
        public static readonly PropertyInfo<BitConditionInfo> BitConditionProperty =
            RegisterProperty<BitConditionInfo>(c => c.BitCondition, RelationshipTypes.Child);


        public static readonly PropertyInfo<Components.Parts.SwitchPart.BlinkType> BlinkTypeProperty =
            RegisterProperty<Components.Parts.SwitchPart.BlinkType>(c => c.BlinkType);

        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);

        /// <summary>
        /// IsPropertyNeedSync excludes this property from the base class's property sync.
        /// </summary>
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Word condition parked when the type moved to Bit. GetWordCondition reuses it, so edits
        /// survive a Range, Bit, Range round trip.
        /// </summary>
        private WordConditionInfo _preWordCondition;

        /// <summary>
        /// Bit condition parked when the type moved to Range. GetBitCondition reuses it on the way
        /// back.
        /// </summary>
        private BitConditionInfo _preBitCondition;


        /// <summary>
        /// Set only by Load. GetWordCondition passes these services when it must build a new word
        /// condition.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }


        public StateConditionType ConditionType
        {
            get{ return GetProperty(ConditionTypeProperty); }
            set{ SetProperty(ConditionTypeProperty, value); }
        }

        [CanBeNull]
        public WordConditionInfo WordCondition
        {
            get { return GetProperty(WordConditionProperty); }
            private set { SetProperty(WordConditionProperty, value); }
        }

        [CanBeNull]
        public BitConditionInfo BitCondition
        {
            get { return GetProperty(BitConditionProperty); }
            private set { SetProperty(BitConditionProperty, value); }
        }

        public Components.Parts.SwitchPart.BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value);}
        }

        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value);}
        }


        /// <summary>
        /// Explicit interface member that returns WordCondition, so it yields null while
        /// ConditionType is Bit.
        /// </summary>
        Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition.IWordCondition
            Hmi.Components.Parts.SwitchPart.IndicatorProperty.IWordStatus.WordCondition
        {
            get { return WordCondition; }
        }


        public WordStatusInfo([NotNull]IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }


        [NotNull]
        public WordStatusInfo Load(
            [NotNull]WordStatusData data, 
            DataType dataType, 
            [NotNull]IDeviceService deviceService, 
            [NotNull]IAddressLabelService addressLabelService)
        {
            if (data == null){ throw new ArgumentNullException("data"); }
            if (deviceService == null){ throw new ArgumentNullException("deviceService"); }
            if (addressLabelService == null){ throw new ArgumentNullException("addressLabelService"); }

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;

            // Property checks are bypassed, so assigning ConditionType here does not run the
            // type-swap logic in PropertyHasChanged. Load builds the matching child itself below.
            using (BypassPropertyChecks)
            {
                BlinkType = data.BlinkType;
                BlinkRate = data.BlinkRate;
                DataType = dataType;

                ConditionType = data.ConditionType;
                // Only the condition for the stored type is loaded, and it is also recorded as the
                // parked value. The other child stays null until the type changes.
                switch (ConditionType)
                {
                    case StateConditionType.Range:
                        WordCondition = _resolver.Resolve<WordConditionInfo>().Load(
                            data.WordCondition, dataType, deviceService, addressLabelService);
                        _preWordCondition = WordCondition;
                        break;
                    case StateConditionType.Bit:
                        BitCondition = _resolver.Resolve<BitConditionInfo>().Load(data.BitCondition, dataType);
                        _preBitCondition = BitCondition;
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }

            return this;
        }

        /// <summary>
        /// Setting BlinkRate in the first branch calls this method again for BlinkRateProperty,
        /// which skips every branch and only reaches the base call.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == BlinkTypeProperty)
            {
                // None gives a rate of 0 and every other blink type gives 5.
                BlinkRate = BlinkType == Components.Parts.SwitchPart.BlinkType.None ? 0 : 5;
            }
            else if (property == ConditionTypeProperty)
            {
                // Switching to Range parks the current bit condition, clears BitCondition and
                // restores or creates a word condition. Switching to Bit does the reverse. Both
                // children are settled before the base call raises the change.
                switch (ConditionType)
                {
                    case StateConditionType.Range:
                        _preBitCondition = BitCondition;
                        BitCondition = null;
                        WordCondition = GetWordCondition();
                        break;
                    case StateConditionType.Bit:
                        BitCondition = GetBitCondition();
                        _preWordCondition = WordCondition;
                        WordCondition = null;
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }

            // On a DataType change, only the child that matches ConditionType gets the new type. A
            // parked child is updated later, when GetBitCondition or GetWordCondition brings it
            // back.
            if (property == DataTypeProperty)
            {
                switch (ConditionType)
                {
                    case StateConditionType.Range:
                        WordCondition.DataType = DataType;
                        break;
                    case StateConditionType.Bit:
                        BitCondition.DataType = DataType;
                        break;
                }
            }

            base.PropertyHasChanged(property);
        }


        /// <summary>
        /// Returns the parked bit condition with the current DataType. If nothing was parked, it
        /// loads a new one from empty BitConditionData.
        /// </summary>
        private BitConditionInfo GetBitCondition()
        {
            if (_preBitCondition == null)
            {
                return _resolver.Resolve<BitConditionInfo>().Load(new BitConditionData(), DataType);
            }

            _preBitCondition.DataType = DataType;
            return _preBitCondition;
        }

        /// <summary>
        /// Returns the parked word condition with the current DataType. If nothing was parked, it
        /// builds a new one from WordConditionData for the current DataType, using the services
        /// stored by Load.
        /// </summary>
        private WordConditionInfo GetWordCondition()
        {
            if (_preWordCondition == null)
            {
                return _resolver.Resolve<WordConditionInfo>()
                    .Load(new WordConditionData(DataType), DataType, DeviceService, AddressLabelService);
            }

            _preWordCondition.DataType = DataType;
            return _preWordCondition;
        }

        /// <summary>
        /// DataType is never synced. Every other property follows the base rule.
        /// </summary>
        protected override bool IsPropertyNeedSync(IPropertyInfo property)
        {
            if (property == DataTypeProperty) return false;
            return base.IsPropertyNeedSync(property);
        }
    }
}
