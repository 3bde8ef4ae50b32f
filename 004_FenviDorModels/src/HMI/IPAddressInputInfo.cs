/*
 * Holds one IP address input setting for the HMI model: a mode (Type), a fixed address string, a
 * child address used in variable mode, and an enable flag. Instances are made through the CSLA
 * data portal, either created with defaults or fetched from a transfer object, and Save writes
 * them back to one. A business rule and the visibility check test the same condition: the child
 * address matters only when the input is enabled and in variable mode, and then its abbreviation
 * must not be empty. Changes to the enable flag, the mode or anything inside the child rerun that
 * rule.
 */
#region

using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using ICSharpCode.Core;

using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.IPAddressInput;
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
    public class IPAddressInputInfo : XmlModelBase<IPAddressInputInfo>, IIPAddressInputModel
    {
        #region Resources

        /// <summary>
        /// Resolved from the resource table once, when the type is initialized, and reported as the
        /// error text of the variable-address rule.
        /// </summary>
        private static readonly string ADDRESS_IS_NOT_EMPTY =
            StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}");

        #endregion

        #region Private Construct

        /// <summary>
        /// Private so that instances are only made through the data portal factory methods below.
        /// </summary>
        private IPAddressInputInfo()
        {
        }

        public static IPAddressInputInfo CreateAsChild()
        {
            return DataPortal.CreateChild<IPAddressInputInfo>();
        }

        #endregion

        #region Model property changed handling

        #region Type

        public static readonly PropertyInfo<IPAddressInputType> TypeProperty =
            RegisterProperty<IPAddressInputType>(c => c.Type);

        public IPAddressInputType Type
        {
            get
            {
                return GetProperty(TypeProperty);
            }
            set
            {
                SetProperty(TypeProperty, value);
            }
        }

        #endregion

        #region Fixed

        public static readonly PropertyInfo<string> FixedProperty =
            RegisterProperty<string>(c => c.Fixed);

        public string Fixed
        {
            get
            {
                return GetProperty(FixedProperty);
            }
            set
            {
                SetProperty(FixedProperty, value);
            }
        }

        #endregion

        #region Variable

        public static readonly PropertyInfo<AddressInfo> VariableProperty =
            RegisterProperty<AddressInfo>(c => c.Variable, RelationshipTypes.Child);

        public AddressInfo Variable
        {
            get
            {
                return GetProperty(VariableProperty);
            }
            private set
            {
                SetProperty(VariableProperty, value);
            }
        }

        #endregion

        #region IsEnable

        public static readonly PropertyInfo<bool> IsEnableProperty =
            RegisterProperty<bool>(c => c.IsEnable);

        public bool IsEnable
        {
            get
            {
                return GetProperty(IsEnableProperty);
            }
            set
            {
                SetProperty(IsEnableProperty, value);
            }
        }

        #endregion

        #endregion

        #region Interface Map

        /// <summary>
        /// Explicit interface member that exposes the child address through the model interface as
        /// a writable address.
        /// </summary>
        IWritableAddress IIPAddressInputModel.Variable
        {
            get
            {
                return Variable;
            }
        }

        #endregion

        #region Update other property

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            
            // Only changes from the Variable child matter here. For any property change inside it,
            // the VariableProperty rules run again and a change notification is raised, so editing
            // the abbreviation can set or clear the error.
            if(e.ChildObject != Variable)
            {
                return;
            }
            else
            {
                CheckRulesAndNotifyChanged(VariableProperty);
            }
        }

        #endregion

        protected override void Child_Create()
        {
            // Assignments inside this block skip rule checks and notifications, so the defaults do
            // not trigger the rule one by one.
            using(BypassPropertyChecks)
            {
                Variable = AddressInfo.CreateAsChild();
                IsEnable = true;
                Fixed = IPAddress.None.ToString();
            }

            base.Child_Create();
        }

        #region Business Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // These dependencies rerun the VariableProperty rules whenever IsEnable or Type
            // changes, because both are inputs of the rule below.
            BusinessRules.AddRule(new Dependency(IsEnableProperty, VariableProperty));
            BusinessRules.AddRule(new Dependency(TypeProperty, VariableProperty));

            AddVariableBusinessRule();
        }

        private void AddVariableBusinessRule()
        {
            var rule = new Lambda(VariableProperty, t =>
            {
                var num = t.Target as IPAddressInputInfo;
                // Example: IsEnable true, Type Variable and an empty Abbreviation give the error.
                // With IsEnable false, or Type not Variable, the same empty abbreviation passes.
                if(num.IsEnable && num.Type == IPAddressInputType.Variable && string.IsNullOrEmpty(num.Variable.Abbreviation))
                {
                    t.AddErrorResult(ADDRESS_IS_NOT_EMPTY);
                }
            });

            BusinessRules.AddRule(rule);
        }

        #endregion

        #region Reference Relations

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Registers Variable as an address reference, with Type and IsEnable as the properties
            // it is tied to.
            referenceRelations.Add(new ReferenceRelationInfo(VariableProperty, new IPropertyInfo[] { TypeProperty, IsEnableProperty }, ReferenceTypes.Address));
        }

        #endregion

        #region Visibility

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Uses the same condition as the rule: the child address is effective only in variable
            // mode while enabled. Other properties get the base answer.
            if(property == VariableProperty)
            {
                return Type == IPAddressInputType.Variable && IsEnable;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion

        #region DataPortal

        public static IPAddressInputInfo FetchAsChild(IPAddressInputInfoDto iPAddressInputInfoDto)
        {
            return DataPortal.FetchChild<IPAddressInputInfo>(iPAddressInputInfoDto);
        }

        /// <summary>
        /// Copies every field from the transfer object without running rules. A null transfer
        /// object throws ArgumentNullException.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(IPAddressInputInfoDto iPAddressInputInfoDto)
        {
            if(iPAddressInputInfoDto == null)
            {
                throw new ArgumentNullException("iPAddressInputInfoDto");
            }

            using(BypassPropertyChecks)
            {
                Type = iPAddressInputInfoDto.Type.FromDto();
                Fixed = iPAddressInputInfoDto.Fixed;
                // When the transfer object has no Variable, a new AddressInfo is created, so
                // Variable is not null after a load.
                if(iPAddressInputInfoDto.Variable != null)
                {
                    Variable = AddressInfo.FetchAsChild(iPAddressInputInfoDto.Variable);
                }
                else
                {
                    Variable = AddressInfo.CreateAsChild();
                }
                IsEnable = iPAddressInputInfoDto.IsEnable;
            }
        }

        public void Save(IPAddressInputInfoDto iPAddressInputInfoDto)
        {
            if(iPAddressInputInfoDto == null)
            {
                throw new ArgumentNullException("iPAddressInputInfoDto");
            }

            // Writes every field into the given transfer object and creates its Variable part when
            // that part is missing. If this object's Variable is null, the transfer object's
            // Variable is left as it was.
            iPAddressInputInfoDto.Type = Type.ToDto();
            iPAddressInputInfoDto.Fixed = Fixed;
            if(Variable != null)
            {
                if(iPAddressInputInfoDto.Variable == null)
                {
                    iPAddressInputInfoDto.Variable = new AddressInfoDto();
                }
                Variable.Save(iPAddressInputInfoDto.Variable);
            }
            iPAddressInputInfoDto.IsEnable = IsEnable;
        }

        #endregion

        #region Data Access

        public static readonly IPAddressInputInfo Default;

        /// <summary>
        /// Static field initializers, including the property registrations and the resource string
        /// above, run before this body. Default is therefore built from fully registered properties
        /// and gets the Child_Create defaults.
        /// </summary>
        static IPAddressInputInfo()
        {
            Default = CreateAsChild();
        }

        #endregion
    }
}
