/*
 * Lamp settings for an unclosed graphic: a flag that turns the lamp on, a bit control address held
 * as a child object, and color and flicker options, also exposed through
 * ILampForUnClosedGraphModel. The control address matters only while UseAsLamp is true. The
 * address rule, the effectiveness check and the reference relation all depend on that flag, and a
 * Dependency rule re-runs the address rule whenever the flag changes. A ChildChanged handler,
 * attached on create, fetch and deserialize alike, re-checks the address when the address object
 * changes. Fetch and Save copy every field between this object and its DTO.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using ICSharpCode.Core;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class LampForUnClosedGraphInfo : XmlModelBase<LampForUnClosedGraphInfo>, ILampForUnClosedGraphModel
    {
        #region Properties

        #region UseAsLamp
        public static readonly PropertyInfo<bool> UseAsLampProperty =
            RegisterProperty<bool>(c => c.UseAsLamp);
        public bool UseAsLamp
        {
            get { return GetProperty(UseAsLampProperty); }
            set { SetProperty(UseAsLampProperty, value); }

        }
        #endregion

        #region ControlAddress
        /// <summary>
        /// Registered as a child relationship, making the address object part of this object's
        /// state.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);

        public AddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            private set { SetProperty(ControlAddressProperty, value); }

        }
        #endregion

        #region IsChangeColor
        public static readonly PropertyInfo<bool> IsChangeColorProperty =
            RegisterProperty<bool>(c => c.IsChangeColor);
        public bool IsChangeColor
        {
            get { return GetProperty(IsChangeColorProperty); }
            set
            {
                SetProperty(IsChangeColorProperty, value);
            }
        }
        #endregion

        #region Color
        public static readonly PropertyInfo<string> ColorProperty =
            RegisterProperty<string>(c => c.Color);
        public string Color
        {
            get { return GetProperty(ColorProperty); }
            set
            {
                SetProperty(ColorProperty, value);
            }
        }
        #endregion

        #region IsFlicker
        public static readonly PropertyInfo<bool> IsFlickerProperty =
            RegisterProperty<bool>(c => c.IsFlicker);
        public bool IsFlicker
        {
            get { return GetProperty(IsFlickerProperty); }

            set
            {
                SetProperty(IsFlickerProperty, value);
            }
        }
        #endregion

        #region Frequency

        /// <summary>
        /// Read-only and always 1.
        /// </summary>
        public int FrequencyDefaultAndMinimalValue
        {
            get { return 1; }
        }

        public static readonly PropertyInfo<int> FrequencyProperty =
            RegisterProperty<int>(c => c.Frequency);
        public int Frequency
        {
            get { return GetProperty(FrequencyProperty); }

            set
            {
                SetProperty(FrequencyProperty, value);
            }
        }
        #endregion
        #endregion

        #region Lamp模型接口
        /// <summary>
        /// Explicit implementation, so the interface exposes the address as IWritableAddress while
        /// the class's own ControlAddress stays typed as AddressInfo.
        /// </summary>
        IWritableAddress ILampForUnClosedGraphModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Private, so instances are made only through the data portal factories.
        /// </summary>
        private LampForUnClosedGraphInfo()
        {

        }

        #endregion

        #region Child_Create

        public static LampForUnClosedGraphInfo CreateAsChild()
        {
            return DataPortal.CreateChild<LampForUnClosedGraphInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                ControlAddress = AddressInfo.CreateAsChild();
                // The bit type and the default color are set while property checks are bypassed.
                // UseAsLamp keeps its default of false, so the address rule has nothing to report
                // on a new object.
                ControlAddress.AddressType = AddressType.Bit;
                Color = GraphicsHelper.GetColorName(100);
                // Child_Create does not go through OnFetched, so the handler is attached here
                // directly.
                Init();
            }

            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();

            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // Deserialized copies go through neither create nor fetch, so the handler is attached
            // here as well.
            Init();
        }

        private void Init()
        {
            // Each call adds another subscription, so each instance should pass through only one
            // of the paths that call Init.
            ChildChanged += LampForUnClosedGraphInfo_ChildChanged;
        }

        private void LampForUnClosedGraphInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Whatever child changed, only ControlAddress is re-checked. It is the only child
            // property, and the address rule is the only rule that reads a child's data.
            CheckRulesAndNotifyChanged(ControlAddressProperty);
        }

        #endregion

        #region CheckRules

        /// <summary>
        /// 重新检验自身及其子对象的业务逻辑
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 重新检验指定属性的业务逻辑
        /// </summary>
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        #endregion

        #region 规则

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddConditionAddressValidation();

            // Dependency makes a change to UseAsLamp re-run the ControlAddress rules. This is
            // needed because the address rule reads UseAsLamp but is registered on ControlAddress.
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(UseAsLampProperty, ControlAddressProperty));
        }

        #region 地址验证

        private void AddConditionAddressValidation()
        {
            var validation = new Csla.Rules.CommonRules.Lambda(ControlAddressProperty,
                                                               t =>
                                                               {
                                                                   var target = t.Target as LampForUnClosedGraphInfo;
                                                                   // Error only when all three hold: an address object
                                                                   // exists, its abbreviation is null or empty, and
                                                                   // UseAsLamp is true. Example: UseAsLamp true with
                                                                   // abbreviation "" fails; the same address with
                                                                   // UseAsLamp false passes.
                                                                   if (target.ControlAddress != null &&
                                                                       string.IsNullOrEmpty(
                                                                           target.ControlAddress.Abbreviation) &&
                                                                       target.UseAsLamp)
                                                                   {
                                                                       t.AddErrorResult(
                                                                           StringParser.Parse(
                                                                               "${res:FenviDor.Components.Error.AddressIsRequired}"));
                                                                   }
                                                               });

            BusinessRules.AddRule(validation);
        }
        #endregion
        #endregion

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Links ControlAddress to UseAsLamp as an address reference, the same pairing used by
            // the rules and by IsPropertyEffective.
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, UseAsLampProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // ControlAddress counts as effective only while UseAsLamp is true; other properties
            // defer to the base.
            if (property == ControlAddressProperty)
            {
                return UseAsLamp;
            }

            return base.IsPropertyEffective(property);
        }

        #region Child_Fetch

        public static LampForUnClosedGraphInfo FetchAsChild(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            return DataPortal.FetchChild<LampForUnClosedGraphInfo>(lampForUnClosedGraphInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            if (lampForUnClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForUnClosedGraphInfoDto");
            }

            using (BypassPropertyChecks)
            {
                UseAsLamp = lampForUnClosedGraphInfoDto.UseAsLamp;

                // A DTO without an address leaves ControlAddress null, since fetch does not run
                // Child_Create; Save then skips it.
                if (lampForUnClosedGraphInfoDto.ControlAddress != null)
                {
                    ControlAddress = AddressInfo.FetchAsChild(lampForUnClosedGraphInfoDto.ControlAddress);
                }

                IsChangeColor = lampForUnClosedGraphInfoDto.IsChangeColor;
                Color = lampForUnClosedGraphInfoDto.Color;
                IsFlicker = lampForUnClosedGraphInfoDto.IsFlicker;
                Frequency = lampForUnClosedGraphInfoDto.Frequency;
            }

            // Called explicitly after the fields are loaded; this is how Init attaches the
            // ChildChanged handler on fetched objects.
            OnFetched();
        }

        #endregion

        #region Save

        public void Save(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            if (lampForUnClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForUnClosedGraphInfoDto");
            }

            lampForUnClosedGraphInfoDto.UseAsLamp = UseAsLamp;

            // The DTO's address sub-object is reused if present and created only when missing. A
            // null ControlAddress leaves the DTO's address untouched.
            if (ControlAddress != null)
            {
                if (lampForUnClosedGraphInfoDto.ControlAddress == null)
                {
                    lampForUnClosedGraphInfoDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(lampForUnClosedGraphInfoDto.ControlAddress);
            }

            lampForUnClosedGraphInfoDto.IsChangeColor = IsChangeColor;
            lampForUnClosedGraphInfoDto.Color = Color;
            lampForUnClosedGraphInfoDto.IsFlicker = IsFlicker;
            lampForUnClosedGraphInfoDto.Frequency = Frequency;
        }

        #endregion
    }
}
