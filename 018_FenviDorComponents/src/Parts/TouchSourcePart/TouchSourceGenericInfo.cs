/*
 * Holds the settings of a generic touch source: the touch simulation mode, how and when it
 * triggers, and the word and bit addresses those choices need. Instances are built as children
 * through the data portal, either fresh with empty addresses or from a TouchSourceGenericInfoDto,
 * and Save writes the same fields back into a DTO. IsPropertyEffective decides from
 * TouchSimulationMode and TriggerCondition which addresses and conditions currently matter, and
 * the validation rules and reference relations follow that same mapping. Change notifications from
 * child addresses and the condition collection are turned into property changes on this object, so
 * the rules rerun when a nested value is edited.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.TouchSourcePart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.TouchSourcePart
{
    [Serializable]
    public class TouchSourceGenericInfo : XmlModelBase<TouchSourceGenericInfo>,ITouchSourceGenericModel
    {
        #region Properties

        public static readonly PropertyInfo<TouchSimulationModes> TouchSimulationModeProperty =
            RegisterProperty<TouchSimulationModes>(c => c.TouchSimulationMode);

        public TouchSimulationModes TouchSimulationMode
        {
            get { return GetProperty(TouchSimulationModeProperty); }
            set { SetProperty(TouchSimulationModeProperty, value); }
        }

        /// <summary>
        /// Like the other address properties, this has a private setter. The child object is
        /// replaced only in Child_Create and Child_Fetch, and later edits happen inside the
        /// AddressInfo itself, which OnChildChanged relays as a change of this property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordParam1Property = RegisterProperty<AddressInfo>(c => c.WordParam1, RelationshipTypes.LazyLoad);

        public AddressInfo WordParam1
        {
            get
            {
                return GetProperty(WordParam1Property);
            }
            private set { SetProperty(WordParam1Property, value); }
        }

        /// <summary>
        /// Exposes the address through the interface as IWritableAddress with no setter, so code
        /// holding the interface can edit the address but cannot swap the child object.
        /// </summary>
        IWritableAddress ITouchSourceGenericModel.WordParam1 {
            get { return WordParam1; }
        }

        public static readonly PropertyInfo<AddressInfo> WordParam2Property = RegisterProperty<AddressInfo>(c => c.WordParam2, RelationshipTypes.LazyLoad);
        public AddressInfo WordParam2
        {
            get
            {
                return GetProperty(WordParam2Property);
            }
            private set { SetProperty(WordParam2Property, value); }
        }

        IWritableAddress ITouchSourceGenericModel.WordParam2
        {
            get { return WordParam2; }
        }

        public static readonly PropertyInfo<TriggerCondition> TriggerConditionProperty =
            RegisterProperty<TriggerCondition>(c => c.TriggerCondition);

        public TriggerCondition TriggerCondition
        {
            get { return GetProperty(TriggerConditionProperty); }
            set { SetProperty(TriggerConditionProperty, value); }
        }

        public static readonly PropertyInfo<TriggerMode> TriggerModeProperty = RegisterProperty<TriggerMode>(c => c.TriggerMode);

        public TriggerMode TriggerMode
        {
            get { return GetProperty(TriggerModeProperty); }
            set { SetProperty(TriggerModeProperty, value); }
        }

        public static readonly PropertyInfo<bool> AutoResetProperty = RegisterProperty<bool>(c => c.AutoReset);

        public bool AutoReset
        {
            get { return GetProperty(AutoResetProperty); }
            set { SetProperty(AutoResetProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> TriggerBitAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerBitAddress, RelationshipTypes.LazyLoad);

        public AddressInfo TriggerBitAddress
        {
            get
            {
                return GetProperty(TriggerBitAddressProperty);
            }
            private set { SetProperty(TriggerBitAddressProperty, value); }
        }

        IWritableAddress ITouchSourceGenericModel.TriggerBitAddress
        {
            get { return TriggerBitAddress; }
        }

        public static readonly PropertyInfo<AddressInfo> TriggerWordAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerWordAddress, RelationshipTypes.LazyLoad);

        public AddressInfo TriggerWordAddress
        {
            get
            {
                return GetProperty(TriggerWordAddressProperty);
            }
            private set { SetProperty(TriggerWordAddressProperty, value); }
        }

        IWritableAddress ITouchSourceGenericModel.TriggerWordAddress
        {
            get { return TriggerWordAddress; }
        }

        public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> TriggerConditionsProperty =
            RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.TriggerConditions, RelationshipTypes.LazyLoad);
        /// <summary>
        /// Condition rows that matter only when TriggerCondition is Condition; rows being added or
        /// removed reach this object through OnChildChanged as a change of Count.
        /// </summary>
        public GraphicsVisibilityConditionCollection TriggerConditions
        {
            get
            {
                return GetProperty(TriggerConditionsProperty);
            }
            private set
            {
                SetProperty(TriggerConditionsProperty, value);
            }
        }

        IEnumerable<Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel> ITouchSourceGenericModel.TriggerConditions
        {
            get
            {
                return TriggerConditions;
            }
        }



        #endregion

        #region Factory Methods

        /// <summary>
        /// Both factories go through the data portal, which ends in Child_Create or Child_Fetch
        /// below; the result is meant to live as a child inside a parent object graph.
        /// </summary>
        public static TouchSourceGenericInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TouchSourceGenericInfo>();
        }

        public static TouchSourceGenericInfo FetchAsChild(TouchSourceGenericInfoDto dto)
        {
            return DataPortal.FetchChild<TouchSourceGenericInfo>(dto);
        }

        #endregion

        /// <summary>
        /// Each entry pairs an address property with the property whose value decides whether that
        /// address is in use, matching the conditions in IsPropertyEffective: the two word
        /// parameters depend on TouchSimulationMode, and the trigger bit and word addresses depend
        /// on TriggerCondition.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(WordParam1Property, new[]
																						{
																							TouchSimulationModeProperty
																						},
								ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(WordParam2Property, new[]
																						{
																							TouchSimulationModeProperty
																						},
								ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(TriggerBitAddressProperty, new[]
																						{
																							TriggerConditionProperty
																						},
								ReferenceTypes.Address));

            referenceRelations.Add(new ReferenceRelationInfo(TriggerWordAddressProperty, new[]
																						{
																							TriggerConditionProperty
																						},
								ReferenceTypes.Address));
        }

        /// <summary>
        /// Maps the current mode and trigger condition to the properties that are in use. For
        /// example, TriggerCondition BitStatus makes TriggerBitAddress effective, while
        /// TriggerWordAddress and TriggerConditions are not. Any property not listed here is left
        /// to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if(property == TriggerBitAddressProperty)
            {
                return TriggerCondition == TriggerCondition.BitStatus;
            }
            if (property == TriggerWordAddressProperty)
            {
                return TriggerCondition == TriggerCondition.WordValue;
            }
            if (property == WordParam2Property)
            {
                // WordParam2 is used for both SingleTouch and Swipe, but WordParam1 only for
                // SingleTouch. With Swipe, only WordParam2 is validated. In any other mode,
                // neither is.
                return TouchSimulationMode == TouchSimulationModes.SingleTouch || TouchSimulationMode == TouchSimulationModes.Swipe;
            }
            if (property == WordParam1Property)
            {
                return TouchSimulationMode == TouchSimulationModes.SingleTouch;
            }
            if (property == TriggerConditionsProperty)
            {
                return TriggerCondition == TriggerCondition.Condition;
            }
            return base.IsPropertyEffective(property);
        }

        protected override void Child_Create()
        {
            // Setting the properties inside BypassPropertyChecks keeps each assignment from
            // running rules or raising change notifications while the object is still half built.
            using(BypassPropertyChecks)
            {
                TriggerConditions = GraphicsVisibilityConditionCollection.CreateAsChild();

                // Each address starts empty, but with its type fixed: the trigger bit address is a
                // Bit and the other three are Word. The address rules then report the effective
                // ones as empty until the user fills them in.
                TriggerBitAddress = AddressInfo.CreateAsChild();
                TriggerBitAddress.AddressType = AddressType.Bit;

                TriggerWordAddress = AddressInfo.CreateAsChild();
                TriggerWordAddress.AddressType = AddressType.Word;

                WordParam1 = AddressInfo.CreateAsChild();
                WordParam1.AddressType = AddressType.Word;

                WordParam2 = AddressInfo.CreateAsChild();
                WordParam2.AddressType = AddressType.Word;
            }

            // The base call runs only after all five children exist, so anything it does with the
            // properties finds non-null objects. The Lambda rules dereference these children
            // without null checks.
            base.Child_Create();
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch([NotNull] TouchSourceGenericInfoDto dto)
        {
            // Fails fast on a null DTO, before any property is touched.
            if(dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using(BypassPropertyChecks)
            {
                // Enum values are converted from their DTO forms with FromDto. The collection and
                // the four addresses are rebuilt as fetched children from the matching DTO
                // members.
                TouchSimulationMode = dto.TouchSimulationMode.FromDto();
                TriggerCondition = dto.TriggerCondition.FromDto();
                TriggerMode = dto.TriggerMode.FromDto();

                TriggerConditions = GraphicsVisibilityConditionCollection.FetchAsChild(dto.TriggerConditions);

                TriggerBitAddress = AddressInfo.FetchAsChild(dto.TriggerBitAddress);
                TriggerWordAddress = AddressInfo.FetchAsChild(dto.TriggerWordAddress);
                WordParam1 = AddressInfo.FetchAsChild(dto.WordParam1);
                WordParam2 = AddressInfo.FetchAsChild(dto.WordParam2);

                AutoReset = dto.AutoReset;
            }
        }

        /// <summary>
        /// Copies the current state into a caller-supplied DTO, field for field, mirroring
        /// Child_Fetch.
        /// </summary>
        public void Save([NotNull] TouchSourceGenericInfoDto dto)
        {
            if(dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            dto.TouchSimulationMode = TouchSimulationMode.ToDto();
            dto.TriggerCondition = TriggerCondition.ToDto();
            dto.TriggerMode = TriggerMode.ToDto();

            // A missing sub-DTO is created here so the child has somewhere to write. An existing
            // one is filled in place rather than replaced.
            if(dto.TriggerConditions == null)
            {
                dto.TriggerConditions = new List<GraphicsVisibilityConditionInfoDto>();
            }
            TriggerConditions.Save(dto.TriggerConditions);

            if(dto.TriggerBitAddress == null)
            {
                dto.TriggerBitAddress = new AddressInfoDto();
            }
            TriggerBitAddress.Save(dto.TriggerBitAddress);

            if(dto.TriggerWordAddress == null)
            {
                dto.TriggerWordAddress = new AddressInfoDto();
            }
            TriggerWordAddress.Save(dto.TriggerWordAddress);

            if (dto.WordParam1 == null)
            {
                dto.WordParam1 = new AddressInfoDto();
            }
            WordParam1.Save(dto.WordParam1);

            if (dto.WordParam2 == null)
            {
                dto.WordParam2 = new AddressInfoDto();
            }
            WordParam2.Save(dto.WordParam2);

            dto.AutoReset = AutoReset;
        }

        /// <summary>
        /// An edit inside a child address does not go through this object's setters. Mapping the
        /// child back to its property raises the change here, and with it the Dependency and Lambda
        /// checks for that property. Identity comparison decides which address changed.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if(e.ChildObject == WordParam1)
            {
                PropertyHasChanged(WordParam1Property);
            }
            else if(e.ChildObject == WordParam2)
            {
                PropertyHasChanged(WordParam2Property);
            }
            else if (e.ChildObject == TriggerBitAddress)
            {
                PropertyHasChanged(TriggerBitAddressProperty);
            }
            else if (e.ChildObject == TriggerWordAddress)
            {
                PropertyHasChanged(TriggerWordAddressProperty);
            }
            else if(e.ChildObject !=null && e.PropertyChangedArgs !=null && e.PropertyChangedArgs.PropertyName == "Count") //针对TriggerConditions.Count
            {
                // Reached for any other child whose changed property is named Count, which is how
                // additions and removals in TriggerConditions arrive. Rechecking the rule lets the
                // at-least-one-row error appear as soon as the last row is removed.
                BusinessRules.CheckRules( TriggerConditionsProperty);
                PropertyHasChanged(TriggerConditionsProperty);
            }

            base.OnChildChanged(e);
        }

        /// <summary>
        /// A change to TriggerCondition also raises a change for TriggerConditions. That nested
        /// call lands in the second branch, which checks the row-count rule. For example, switching
        /// TriggerCondition to Condition while the collection is empty makes the row-count error
        /// appear immediately. Switching away clears it.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if(property == TriggerConditionProperty)
            {
                PropertyHasChanged(TriggerConditionsProperty);
            }
            else if (property == TriggerConditionsProperty)
            {
                BusinessRules.CheckRules(TriggerConditionsProperty);
            }

            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// Registers two kinds of rules. Dependency rules rerun the address rules when the mode or
        /// condition changes, and Lambda rules report an empty address only while that address is
        /// effective.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // 关联属性的验证
            BusinessRules.AddRule(new Dependency(TriggerConditionProperty,
                                                 TriggerBitAddressProperty, TriggerWordAddressProperty));
            // Likewise, a change of TouchSimulationMode rechecks both word parameters, so an error
            // on WordParam1 disappears when the mode moves from SingleTouch to Swipe.
            BusinessRules.AddRule(new Dependency(TouchSimulationModeProperty,
                                                 WordParam1Property, WordParam2Property));

            //验证 地址必须赋值

            BusinessRules.AddRule(new Lambda(TriggerBitAddressProperty,
                                             c =>
                                             {
                                                 // Each address rule reads the object from the rule
                                                 // context, because the rule instance is shared
                                                 // rather than bound to one object. It reports an
                                                 // error only when the address is both effective and
                                                 // empty, so an unused empty address never blocks
                                                 // validation.
                                                 TouchSourceGenericInfo target = (TouchSourceGenericInfo)c.Target;
                                                 if (target.IsPropertyEffective(TriggerBitAddressProperty))
                                                 {
                                                     if (target.TriggerBitAddress.IsEmpty)
                                                     {
                                                         c.AddErrorResult(TriggerBitAddressProperty,
                                                                          StringParser.Parse(
                                                                              "${res:PleaseEnterAValidAddressValue}"));
                                                     }
                                                 }
                                             }));
            // Same check as above for the word trigger address, active only when TriggerCondition
            // is WordValue.
            BusinessRules.AddRule(new Lambda(TriggerWordAddressProperty,
                                             c =>
                                             {
                                                 TouchSourceGenericInfo target = (TouchSourceGenericInfo)c.Target;
                                                 if(target.IsPropertyEffective(TriggerWordAddressProperty))
                                                 {
                                                     if (target.TriggerWordAddress.IsEmpty)
                                                     {
                                                         c.AddErrorResult(TriggerWordAddressProperty,
                                                                          StringParser.Parse("${res:PleaseEnterAValidAddressValue}"));
                                                     }
                                                 }
                                             }));

            // Same check for WordParam1, active only in SingleTouch mode.
            BusinessRules.AddRule(new Lambda(WordParam1Property,
                                            c =>
                                            {
                                                TouchSourceGenericInfo target = (TouchSourceGenericInfo)c.Target;
                                                if (target.IsPropertyEffective(WordParam1Property))
                                                {
                                                    if (target.WordParam1.IsEmpty)
                                                    {
                                                        c.AddErrorResult(WordParam1Property,
                                                                         StringParser.Parse("${res:PleaseEnterAValidAddressValue}"));
                                                    }
                                                }
                                            }));

            // Same check for WordParam2, active in SingleTouch and Swipe modes.
            BusinessRules.AddRule(new Lambda(WordParam2Property,
                                            c =>
                                            {
                                                TouchSourceGenericInfo target = (TouchSourceGenericInfo)c.Target;
                                                if (target.IsPropertyEffective(WordParam2Property))
                                                {
                                                    if (target.WordParam2.IsEmpty)
                                                    {
                                                        c.AddErrorResult(WordParam2Property,
                                                                         StringParser.Parse("${res:PleaseEnterAValidAddressValue}"));
                                                    }
                                                }
                                            }));

            //验证 当触发条件选择，条件类型时，可访问性条件必须至少有一行，不然触发条件没有意义。
            BusinessRules.AddRule(new Lambda(TriggerConditionsProperty,
                                            t =>
                                            {
                                                // The error here is raised without naming a
                                                // property, so it is attached to TriggerConditions,
                                                // the property the rule is registered for. It is
                                                // raised only for the Condition trigger with zero
                                                // rows; one row or more, or any other trigger
                                                // condition, passes.
                                                TouchSourceGenericInfo target = (TouchSourceGenericInfo)t.Target;
                                                if (target.TriggerCondition == TriggerCondition.Condition &&
                                                    target.TriggerConditions.Count == 0)
                                                {
                                                    t.AddErrorResult(
                                                        StringParser.Parse(
                                                            "${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}")
                                                        );
                                                }
                                            }));
        }
    }
}
