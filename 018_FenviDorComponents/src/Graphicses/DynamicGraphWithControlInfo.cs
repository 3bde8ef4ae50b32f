/*
 * Holds a graphic's dynamic-graph settings as a CSLA child object: five on/off flags and a child
 * address. The address is created in Child_Create or loaded from a DTO in Child_Fetch, and Save
 * writes the flags and address back. Init hooks ChildChanged on each path that yields an instance
 * (create, fetch, deserialize), so edits inside the address re-run its rule. The address rule,
 * IsPropertyEffective and the reference relation all tie the address to UseDynamicGraph.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Reference;
using ICSharpCode.Core;


namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class DynamicGraphWithControlInfo : XmlModelBase<DynamicGraphWithControlInfo>
    {
        public static readonly PropertyInfo<bool> UseDynamicGraphProperty = RegisterProperty<bool>(c => c.UseDynamicGraph);

        public bool UseDynamicGraph
        {
            get { return GetProperty<bool>(UseDynamicGraphProperty); }
            set { SetProperty(UseDynamicGraphProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlPostionProperty = RegisterProperty<bool>(c => c.IsControlPostion);

        public bool IsControlPostion
        {
            get { return GetProperty<bool>(IsControlPostionProperty); }
            set { SetProperty(IsControlPostionProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlSizeProperty = RegisterProperty<bool>(c => c.IsControlSize);

        public bool IsControlSize
        {
            get { return GetProperty<bool>(IsControlSizeProperty); }
            set { SetProperty(IsControlSizeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlRotateProperty = RegisterProperty<bool>(c => c.IsControlRotate);

        public bool IsControlRotate
        {
            get { return GetProperty<bool>(IsControlRotateProperty); }
            set { SetProperty(IsControlRotateProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlStateProperty = RegisterProperty<bool>(c => c.IsControlState);

        public bool IsControlState
        {
            get { return GetProperty<bool>(IsControlStateProperty); }
            set { SetProperty(IsControlStateProperty, value); }
        }


        /// <summary>
        /// Registered as a child relationship, so the address's own validity and change events
        /// reach this object. The ChildChanged handler and the IsValid check in the rule rely on
        /// that.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty = RegisterProperty<AddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);

        public AddressInfo ControlAddress
        {
            get { return GetProperty<AddressInfo>(ControlAddressProperty); }
            // The setter is private, so outside code edits the address object in place rather than
            // replacing it.
            private set { SetProperty(ControlAddressProperty, value); }
        }


        protected override void Child_Create()
        {
            // Checks are bypassed so rules do not run against the half-built address during
            // construction.
            using (BypassPropertyChecks)
            {
                ControlAddress = AddressInfo.CreateAsChild();
                ControlAddress.WordCountIsVisible = false; // 字数不显示，默认为变量类型的字数
                Init();
            }

            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();

            // Child_Fetch ends by calling this method, so a fetched object gets its ChildChanged
            // handler here.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // Makes sure a deserialized copy also has the ChildChanged handler attached.
            Init();
        }

        private void Init()
        {
            ChildChanged += DynamicGraphInfo_ChildChanged;
        }

        /// <summary>
        /// An edit inside the address does not go through SetProperty for ControlAddressProperty,
        /// so its rules would not re-run by themselves. This forces them: while UseDynamicGraph is
        /// true, clearing the abbreviation raises the error again.
        /// </summary>
        private void DynamicGraphInfo_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.ChildObject.Equals(ControlAddress))
            {
                BusinessRules.CheckRules(ControlAddressProperty);
            }
        }

        /// <summary>
        /// Public pass-through to the protected base method, so outside code can re-run rules for a
        /// property and raise its change notification.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo property)
        {
            base.CheckRulesAndNotifyChanged(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Re-checks the ControlAddress rules whenever UseDynamicGraph changes. Turning the
            // flag off drops the address error, and turning it on raises the error if the address
            // is missing or invalid.
            BusinessRules.AddRule(new Dependency(UseDynamicGraphProperty,ControlAddressProperty));
            AddControlAddressRule();
        }

        private void AddControlAddressRule()
        {
            // With UseDynamicGraph false this rule adds no result, so any address, even null,
            // passes.
            Lambda controlAddressRule = new Lambda(ControlAddressProperty, (t) =>
            {
                var dynamicGraph = t.Target as DynamicGraphWithControlInfo;
                if (dynamicGraph.UseDynamicGraph)
                {
                    // The address fails if it is missing, its abbreviation is empty or the address
                    // object is itself invalid.
                    if (dynamicGraph.ControlAddress == null || dynamicGraph.ControlAddress.Abbreviation == "" || (dynamicGraph.ControlAddress.IsValid == false))
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphWithControl.ErrorInfo_1}"));
                }
            });

            BusinessRules.AddRule(controlAddressRule);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Uses the same flag that gates the address in the rule and in IsPropertyEffective.
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, UseDynamicGraphProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // ControlAddress counts as effective only while UseDynamicGraph is true; all other
            // properties defer to the base.
            if (property == ControlAddressProperty)
            {
                return UseDynamicGraph;
            }

            return base.IsPropertyEffective(property);
        }

        #region Dto

        public static DynamicGraphWithControlInfo FetchAsChild(DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            return DataPortal.FetchChild<DynamicGraphWithControlInfo>(dynamicGraphWithControlInfoDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            if (dynamicGraphWithControlInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphWithControlInfoDto");
            }

            // Values load with rules and notifications suppressed.
            using (BypassPropertyChecks)
            {
                UseDynamicGraph = dynamicGraphWithControlInfoDto.UseDynamicGraph;
                IsControlPostion = dynamicGraphWithControlInfoDto.IsControlPostion;
                IsControlSize = dynamicGraphWithControlInfoDto.IsControlSize;
                IsControlRotate = dynamicGraphWithControlInfoDto.IsControlRotate;
                IsControlState = dynamicGraphWithControlInfoDto.IsControlState;
                
                // When the DTO has no address, ControlAddress stays unset, because Child_Create
                // does not run on fetch. The rule then reports an error if UseDynamicGraph is
                // true.
                if (dynamicGraphWithControlInfoDto.ControlAddress != null)
                {
                    ControlAddress = AddressInfo.FetchAsChild(dynamicGraphWithControlInfoDto.ControlAddress);
                }
            }

            OnFetched();
        }

        public void Save(DynamicGraphWithControlInfoDto dynamicGraphWithControlInfoDto)
        {
            if (dynamicGraphWithControlInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphWithControlInfoDto");
            }

            dynamicGraphWithControlInfoDto.UseDynamicGraph = UseDynamicGraph;
            dynamicGraphWithControlInfoDto.IsControlPostion = IsControlPostion;
            dynamicGraphWithControlInfoDto.IsControlSize = IsControlSize;
            dynamicGraphWithControlInfoDto.IsControlRotate = IsControlRotate;
            dynamicGraphWithControlInfoDto.IsControlState = IsControlState;
                                    
            // A null ControlAddress leaves any address already in the DTO untouched.
            if (ControlAddress != null)
            {
                // An existing DTO address is reused and overwritten; a new one is made only when
                // it is absent.
                if (dynamicGraphWithControlInfoDto.ControlAddress == null)
                    dynamicGraphWithControlInfoDto.ControlAddress = new AddressInfoDto();

                ControlAddress.Save(dynamicGraphWithControlInfoDto.ControlAddress);
            }
        }

        #endregion
    }
}
