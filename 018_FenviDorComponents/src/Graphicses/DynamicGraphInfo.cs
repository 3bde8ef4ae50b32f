/*
 * Models a graphic's dynamic behaviour: a switch for whether it is dynamic, three flags named for
 * position, size and rotation, a component type, and a child AddressInfo. The address is created
 * with the object, reloaded from DynamicGraphInfoDto in Child_Fetch and written back by Save. The
 * address is required, and counted as effective, only while UseDynamicGraph is true. A dependency
 * rule re-checks it when the switch changes, and OnChildChanged re-checks it when the address
 * itself changes.
 */
namespace FenviDor.Components.Graphicses
{
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Reference;
    using FenviDor.Models.HMI;
    using FenviDor.Model;
    using FenviDor.Reference;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    [Serializable]
    public class DynamicGraphInfo : XmlModelBase<DynamicGraphInfo>, IDynamicGraphModel
    {
        /// <summary>
        /// Gates both the required-address rule and IsPropertyEffective for ControlAddress.
        /// </summary>
        public static readonly PropertyInfo<bool> UseDynamicGraphProperty = RegisterProperty<bool>(c => c.UseDynamicGraph);
        public bool UseDynamicGraph
        {
            get { return GetProperty(UseDynamicGraphProperty); }
            set { SetProperty(UseDynamicGraphProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlPostionProperty = RegisterProperty<bool>(c => c.IsControlPostion);
        public bool IsControlPostion
        {
            get { return GetProperty(IsControlPostionProperty); }
            set { SetProperty(IsControlPostionProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlSizeProperty = RegisterProperty<bool>(c => c.IsControlSize);
        public bool IsControlSize
        {
            get { return GetProperty(IsControlSizeProperty); }
            set { SetProperty(IsControlSizeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlRotateProperty = RegisterProperty<bool>(c => c.IsControlRotate);
        public bool IsControlRotate
        {
            get { return GetProperty(IsControlRotateProperty); }
            set { SetProperty(IsControlRotateProperty, value); }
        }

        /// <summary>
        /// Child relationship with a private setter: callers edit the AddressInfo in place, and
        /// only Child_Create and Child_Fetch assign it.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty = RegisterProperty<AddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);
        public AddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            private set { SetProperty(ControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<ComponentType> ComponentTypeProperty = RegisterProperty<ComponentType>(c => c.ComponentType);
        public ComponentType ComponentType
        {
            get { return GetProperty(ComponentTypeProperty); }
            set { SetProperty(ComponentTypeProperty, value); }
        }
        /// <summary>
        /// Explicit interface member exposing the same AddressInfo through the writable-address
        /// interface.
        /// </summary>
        IWritableAddress IDynamicGraphModel.ControlAddress
        {
            get { return ControlAddress; }
        }

        private DynamicGraphInfo()
        {
        }

        public static DynamicGraphInfo CreateAsChild()
        {
            return DataPortal.CreateChild<DynamicGraphInfo>();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // The reference check means only changes raised by this address re-run the
            // ControlAddress rules. For example, clearing its Abbreviation while UseDynamicGraph
            // is true brings the required-address error back at once.
            if (ReferenceEquals(e.ChildObject, ControlAddress))
            {
                CheckRulesAndNotifyChanged(ControlAddressProperty);
            }
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // An empty address is created up front so the rule and Save have an object to work
                // with.
                ControlAddress = AddressInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Dependency re-runs ControlAddress's rules whenever UseDynamicGraph changes. Turning
            // the switch off clears the required-address error, and turning it on can raise it
            // again.
            BusinessRules.AddRule(new Dependency(UseDynamicGraphProperty, ControlAddressProperty));

            AddControlAddressRule();
        }

        private void AddControlAddressRule()
        {
            // Inline rule on ControlAddress. UseDynamicGraph false gives no error whatever the
            // address holds. True with an Abbreviation that is null or "" gives the
            // required-address error. True with a null ControlAddress gives no error, since the
            // null check comes before the Abbreviation test.
            var lambda = new Lambda(
                ControlAddressProperty,
                t =>
                {
                    DynamicGraphInfo target = t.Target as DynamicGraphInfo;
                    if (target.UseDynamicGraph && target.ControlAddress != null && String.IsNullOrEmpty(target.ControlAddress.Abbreviation))
                    {
                        // The message text is looked up from the resource key through StringParser
                        // rather than fixed here.
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                    }
                });
            BusinessRules.AddRule(lambda);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Tags the relation as an address reference tied to UseDynamicGraph, for the base
            // class's reference handling.
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, UseDynamicGraphProperty, ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Example: with UseDynamicGraph false the address is reported as not effective, though
            // it is still kept and saved.
            if (property == ControlAddressProperty)
            {
                return UseDynamicGraph;
            }
            return base.IsPropertyEffective(property);
        }

        public static DynamicGraphInfo FetchAsChild(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            return DataPortal.FetchChild<DynamicGraphInfo>(dynamicGraphInfoDto);
        }

        [Obfuscation(Exclude = true)]
        private void Child_Fetch(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            if (dynamicGraphInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                this.UseDynamicGraph = dynamicGraphInfoDto.UseDynamicGraph;
                this.IsControlPostion = dynamicGraphInfoDto.IsControlPostion;
                this.IsControlSize = dynamicGraphInfoDto.IsControlSize;
                this.IsControlRotate = dynamicGraphInfoDto.IsControlRotate;
                // When the DTO has no address, the property is not assigned. On a fresh fetch that
                // leaves it null, which both the rule and Save skip.
                if (dynamicGraphInfoDto.ControlAddress != null)
                {
                    this.ControlAddress = AddressInfo.FetchAsChild(dynamicGraphInfoDto.ControlAddress);
                }
                // Converted from its DTO form through ComponentTypeExtension, and written back
                // with ToDto in Save.
                this.ComponentType = ComponentTypeExtension.FromDto(dynamicGraphInfoDto.ComponentType);
            }
        }

        public void Save(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            if (dynamicGraphInfoDto == null)
            {
                throw new ArgumentNullException("dynamicGraphInfoDto");
            }

            // Writes into the caller's DTO in place. An existing address DTO is reused and
            // overwritten, and a null ControlAddress leaves the DTO's address untouched.
            dynamicGraphInfoDto.UseDynamicGraph = this.UseDynamicGraph;
            dynamicGraphInfoDto.IsControlPostion = this.IsControlPostion;
            dynamicGraphInfoDto.IsControlSize = this.IsControlSize;
            dynamicGraphInfoDto.IsControlRotate = this.IsControlRotate;
            if (this.ControlAddress != null)
            {
                if (dynamicGraphInfoDto.ControlAddress == null)
                {
                    dynamicGraphInfoDto.ControlAddress = new AddressInfoDto();
                }
                this.ControlAddress.Save(dynamicGraphInfoDto.ControlAddress);
            }
            dynamicGraphInfoDto.ComponentType = ComponentType.ToDto();
        }
    }
}
