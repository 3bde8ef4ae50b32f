/*
 * Holds the settings of an HMI mode box: a data mode, a sample cycle and unit, a trigger
 * condition, and two child addresses, one for a bit trigger and one for a word trigger. Only one
 * address is in play at a time. It is effective and required when the data mode is Trigger and the
 * trigger condition selects its address type, and both the visibility check and the rules test
 * that condition. Changes to the data mode or the trigger condition rerun the address rules, and a
 * change to the word address's data type is copied into both word comparison operands. Instances
 * are created or fetched through the CSLA data portal and written back with Save.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;

using ICSharpCode.Core;

using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ModeBox;
using FenviDor.Model;
using FenviDor.Reference;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

using FenviDor.Hmi.Reference;

#endregion

namespace FenviDor.Models.HMI
{
    [Serializable]
    public class ModeBoxInfo : XmlModelBase<ModeBoxInfo>, IModeBoxModel
    {
        #region Private Construct

        /// <summary>
        /// Private so that instances come only from the data portal factory methods.
        /// </summary>
        private ModeBoxInfo()
        {
        }

        /// <summary>
        /// Creates a child through the data portal, which runs Child_Create to build the three
        /// children.
        /// </summary>
        public static ModeBoxInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ModeBoxInfo>();
        }

        #endregion

        #region Model property changed handling

        #region DataMode

        public static readonly PropertyInfo<DataMode> DataModeProperty = RegisterProperty<DataMode>(p => p.DataMode);

        public DataMode DataMode
        {
            get
            {
                return GetProperty(DataModeProperty);
            }
            set
            {
                SetProperty(DataModeProperty, value);
            }
        }

        #endregion

        #region DataSampleCycle

        public static readonly PropertyInfo<double> DataSampleCycleProperty =
            RegisterProperty<double>(p => p.DataSampleCycle);

        public double DataSampleCycle
        {
            get
            {
                return GetProperty(DataSampleCycleProperty);
            }

            set
            {
                SetProperty(DataSampleCycleProperty, value);
            }
        }

        #endregion

        #region DataSampleUnit

        public static readonly PropertyInfo<DataSampleUnit> DataSampleUnitProperty =
            RegisterProperty<DataSampleUnit>(p => p.DataSampleUnit);

        public DataSampleUnit DataSampleUnit
        {
            get
            {
                return GetProperty(DataSampleUnitProperty);
            }

            set
            {
                SetProperty(DataSampleUnitProperty, value);
            }
        }

        #endregion

        #region BitSmartAddress

        public static readonly PropertyInfo<AddressInfo> BitSmartAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitSmartAddress, RelationshipTypes.Child);

        public AddressInfo BitSmartAddress
        {
            get
            {
                return GetProperty(BitSmartAddressProperty);
            }

            private set
            {
                SetProperty(BitSmartAddressProperty, value);
            }
        }

        #endregion

        #region WordSmartAddress

        public static readonly PropertyInfo<AddressInfo> WordSmartAddressProperty =
            RegisterProperty<AddressInfo>(c => c.WordSmartAddress, RelationshipTypes.Child);

        public AddressInfo WordSmartAddress
        {
            get
            {
                return GetProperty(WordSmartAddressProperty);
            }

            private set
            {
                SetProperty(WordSmartAddressProperty, value);
            }
        }

        #endregion

        #region TriggerConditionInfo

        public static readonly PropertyInfo<TriggerConditionInfo> TriggerConditionInfoProperty =
            RegisterProperty<TriggerConditionInfo>(p => p.TriggerConditionInfo, RelationshipTypes.Child);

        public TriggerConditionInfo TriggerConditionInfo
        {
            get
            {
                return GetProperty(TriggerConditionInfoProperty);
            }

            private set
            {
                SetProperty(TriggerConditionInfoProperty, value);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds all three children with rules and notifications bypassed. The bit address is
        /// fixed to the Bit address type. Both word comparison operands take the word address's
        /// current data type, and then DataTypeIsEnabled is switched off on each.
        /// </summary>
        protected override void Child_Create()
        {
            using(BypassPropertyChecks)
            {
                BitSmartAddress = AddressInfo.CreateAsChild();
                WordSmartAddress = AddressInfo.CreateAsChild();
                TriggerConditionInfo = TriggerConditionInfo.CreateAsChild();

                BitSmartAddress.AddressType = AddressType.Bit;
                TriggerConditionInfo.WordCondition.AValue.Variable.DataType = WordSmartAddress.DataType;
                TriggerConditionInfo.WordCondition.BValue.Variable.DataType = WordSmartAddress.DataType;
                TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = false;
                TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = false;
            }

            base.Child_Create();
        }

        #region Business Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            //模式开关的地址可用性依赖于数据模式
            BusinessRules.AddRule(new Dependency(DataModeProperty, BitSmartAddressProperty, WordSmartAddressProperty));
            // A change to the trigger condition also reruns both address rules, because the rules
            // read its Condition.
            BusinessRules.AddRule(new Dependency(TriggerConditionInfoProperty, BitSmartAddressProperty, WordSmartAddressProperty));

            //当选择智能数据地址作为地址类型，并且数据记录模式中选择了“智能数据时”，该参数不能为空
            BusinessRules.AddRule(new Lambda(BitSmartAddressProperty, t =>
            {
                var input = t.Target as ModeBoxInfo;
                // Raises the error only when all three hold: the bit condition is selected, the
                // data mode is Trigger, and the bit address abbreviation is empty.
                if(input.TriggerConditionInfo.Condition == AddressType.Bit &&
                    input.DataMode == DataMode.Trigger && string.IsNullOrEmpty(input.BitSmartAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            }));
            BusinessRules.AddRule(new Lambda(WordSmartAddressProperty, t =>
            {
                var input = t.Target as ModeBoxInfo;
                // Example: DataMode Trigger, Condition Word and an empty word abbreviation give
                // the error here. The bit rule above passes in the same case, because the
                // condition is not Bit.
                if(input.TriggerConditionInfo.Condition == AddressType.Word &&
                    input.DataMode == DataMode.Trigger && string.IsNullOrEmpty(input.WordSmartAddress.Abbreviation))
                {
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            })); 
        }

        #endregion

        #region Update other property

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // When the data mode changes, both word comparison operands are enabled for Trigger
            // and disabled for any other mode. Other property changes only reach the base handler.
            if(propertyName == DataModeProperty.Name)
            {
                TriggerConditionInfo.WordCondition.AValue.Enable = DataMode == DataMode.Trigger;
                TriggerConditionInfo.WordCondition.BValue.Enable = DataMode == DataMode.Trigger;
            }
        }

        #endregion

        #region Update property by child changed

        /// <summary>
        /// Reacts only to the three child objects, and each branch checks which property of that
        /// child changed.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if(e.ChildObject == BitSmartAddress)
            {
                // An empty property name counts as a change of the whole child, so it reruns the
                // rule just as an abbreviation change does. Other bit address properties are
                // ignored.
                if(string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    CheckRulesAndNotifyChanged(BitSmartAddressProperty);
                }
            }
            else if(e.ChildObject == WordSmartAddress)
            {
                if(string.IsNullOrEmpty(e.PropertyChangedArgs.PropertyName) ||
                    e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
                {
                    CheckRulesAndNotifyChanged(WordSmartAddressProperty);
                }
                else if(e.PropertyChangedArgs.PropertyName == AddressInfo.DataTypeProperty.Name)
                {
                    // DataTypeIsEnabled is switched on around the assignment and back off
                    // afterwards. Both operands end with the word address's new data type and the
                    // flag off, the same state that Child_Create leaves them in.
                    TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = true;
                    TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = true;
                    TriggerConditionInfo.WordCondition.AValue.Variable.DataType = WordSmartAddress.DataType;
                    TriggerConditionInfo.WordCondition.BValue.Variable.DataType = WordSmartAddress.DataType;
                    TriggerConditionInfo.WordCondition.AValue.Variable.DataTypeIsEnabled = false;
                    TriggerConditionInfo.WordCondition.BValue.Variable.DataTypeIsEnabled = false;
                }
            }
            else if(e.ChildObject == TriggerConditionInfo)
            {
                // Only a change of Condition matters. It rechecks the trigger property, whose
                // dependencies rerun both address rules, and refreshes the references of both
                // addresses, whose relations list the trigger property.
                if(e.PropertyChangedArgs.PropertyName == TriggerConditionInfo.ConditionProperty.Name)
                {
                    CheckRulesAndNotifyChanged(TriggerConditionInfoProperty);
                    UpdateReference(WordSmartAddressProperty);
                    UpdateReference(BitSmartAddressProperty);
                }
            }
        }

        #endregion

        #region Combo source

        public DataSampleUnitCollection DataSampleUnitCollection
        {
            get
            {
                // Fetches a new list on every read instead of keeping one.
                return DataSampleUnitCollection.Fetch();
            }
        }

        #endregion        
        
        #region Interface Map
        /// <summary>
        /// These explicit interface members expose the children through the model interface types.
        /// </summary>
        IWritableAddress IModeBoxModel.BitSmartAddress
        {
            get
            {
                return BitSmartAddress;
            }
        }

        IWritableAddress IModeBoxModel.WordSmartAddress
        {
            get
            {
                return WordSmartAddress;
            }
        }

        Hmi.TriggerConditions.ITriggerConditionModel IModeBoxModel.TriggerConditionInfo
        {
            get
            {
                return TriggerConditionInfo;
            }
        }
        #endregion
        #region Reference Relations

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Both addresses are registered as address references tied to DataMode and
            // TriggerConditionInfo, the two inputs of the rules and visibility checks.
            referenceRelations.Add(new ReferenceRelationInfo(BitSmartAddressProperty,
                new IPropertyInfo[] { DataModeProperty, TriggerConditionInfoProperty }, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordSmartAddressProperty,
                new IPropertyInfo[] { DataModeProperty, TriggerConditionInfoProperty }, ReferenceTypes.Address));
        }

        #endregion

        #region Visibility

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Mirrors the required-address rules. For example, with DataMode Trigger and Condition
            // Bit, only BitSmartAddress is effective and WordSmartAddress is not.
            if(BitSmartAddressProperty == property)
            {
                return DataMode == DataMode.Trigger && TriggerConditionInfo.Condition == AddressType.Bit;
            }
            else if(WordSmartAddressProperty == property)
            {
                return DataMode == DataMode.Trigger && TriggerConditionInfo.Condition == AddressType.Word;
            }
            
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region DataPortal

        public static ModeBoxInfo FetchAsChild(ModeBoxInfoDto modeBoxInfoDto)
        {
            return DataPortal.FetchChild<ModeBoxInfo>(modeBoxInfoDto);
        }

        /// <summary>
        /// Starts from Child_Create so that all three children exist even when the transfer object
        /// lacks some parts. Each part that is present then replaces the default child, with rules
        /// bypassed. A null transfer object throws ArgumentNullException.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(ModeBoxInfoDto modeBoxInfoDto)
        {
            if(modeBoxInfoDto == null)
            {
                throw new ArgumentNullException("modeBoxInfoDto");
            }
            
            Child_Create();
            using(BypassPropertyChecks)
            {
                DataMode = modeBoxInfoDto.DataMode.FromDto();
                DataSampleCycle = modeBoxInfoDto.DataSampleCycle;
                DataSampleUnit = modeBoxInfoDto.DataSampleUnit.FromDto();
                if(modeBoxInfoDto.BitSmartAddress != null)
                {
                    BitSmartAddress = AddressInfo.FetchAsChild(modeBoxInfoDto.BitSmartAddress);
                }
                if(modeBoxInfoDto.WordSmartAddress != null)
                {
                    WordSmartAddress = AddressInfo.FetchAsChild(modeBoxInfoDto.WordSmartAddress);
                }
                if(modeBoxInfoDto.TriggerConditionInfo != null)
                {
                    TriggerConditionInfo = TriggerConditionInfo.FetchAsChild(modeBoxInfoDto.TriggerConditionInfo);
                }
            }
        }

        /// <summary>
        /// Writes every field into the given transfer object. A null argument throws
        /// ArgumentNullException.
        /// </summary>
        public void Save(ModeBoxInfoDto modeBoxInfoDto)
        {
            if(modeBoxInfoDto == null)
            {
                throw new ArgumentNullException("modeBoxInfoDto");
            }

            modeBoxInfoDto.DataMode = DataMode.ToDto();
            modeBoxInfoDto.DataSampleCycle = DataSampleCycle;
            // The sample unit is converted by calling the extension method in its static form; the
            // data mode uses ToDto directly.
            modeBoxInfoDto.DataSampleUnit = FenviDor.Hmi.DataSampleUnitExtension.ToDto(DataSampleUnit);
            // Each child is written only if it exists. A missing transfer part is created first,
            // so the child has an object to save into.
            if(BitSmartAddress != null)
            {
                if(modeBoxInfoDto.BitSmartAddress == null)
                {
                    modeBoxInfoDto.BitSmartAddress = new AddressInfoDto();
                }
                BitSmartAddress.Save(modeBoxInfoDto.BitSmartAddress);
            }
            if(WordSmartAddress != null)
            {
                if(modeBoxInfoDto.WordSmartAddress == null)
                {
                    modeBoxInfoDto.WordSmartAddress = new AddressInfoDto();
                }
                WordSmartAddress.Save(modeBoxInfoDto.WordSmartAddress);
            }
            if(TriggerConditionInfo != null)
            {
                if(modeBoxInfoDto.TriggerConditionInfo == null)
                {
                    modeBoxInfoDto.TriggerConditionInfo = new TriggerConditionInfoDto();
                }
                TriggerConditionInfo.Save(modeBoxInfoDto.TriggerConditionInfo);
            }
        }

        #endregion
    }
}
