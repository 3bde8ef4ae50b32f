/*
 * Holds one string source setting as a CSLA child business object: a constant text or a variable
 * address, chosen by Type, plus an on/off flag. New objects come from CreateAsChild, which runs
 * Child_Create, and stored ones come from FetchAsChild, which runs Child_Fetch with a
 * StringInfoDto; Save writes the values back into a DTO. A single lambda rule on Variable reports
 * an error when the object is enabled, Type is RegisterSetup and the address has no abbreviation.
 * Dependency rules rerun it when Enable or Type changes, and OnChildChanged reruns it when the
 * address itself is edited.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    [Serializable]
    public class StringInfo : XmlModelBase<StringInfo>
    {
        #region Properties

        public static readonly PropertyInfo<StringInfoType> TypeProperty =
            RegisterProperty<StringInfoType>(c => c.Type);
        public StringInfoType Type
        {
            get { return GetProperty(TypeProperty); }
            set { SetProperty(TypeProperty, value); }
        }

        public static readonly PropertyInfo<string> ConstantProperty =
            RegisterProperty<string>(c => c.Constant);
        public string Constant
        {
            get { return GetProperty(ConstantProperty); }
            set { SetProperty(ConstantProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> VariableProperty =
            RegisterProperty<AddressInfo>(c => c.Variable, RelationshipTypes.Child);
        public AddressInfo Variable
        {
            get { return GetProperty(VariableProperty); }
            // Private setter: only the factory paths replace the address object; callers edit the
            // existing instance.
            private set { SetProperty(VariableProperty, value); }
        }

        public static readonly PropertyInfo<bool> EnableProperty =
            RegisterProperty<bool>(c => c.Enable);
        public bool Enable
        {
            get { return GetProperty(EnableProperty); }
            set { SetProperty(EnableProperty, value); }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Private so that instances are only made through DataPortal by the factory methods.
        /// </summary>
        private StringInfo()
        {
            /* require use of factory method */
        }

        public static StringInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StringInfo>();
        }

        protected override void Child_Create()
        {
            // Defaults are assigned without running the business rules on each assignment.
            using (BypassPropertyChecks)
            {
                Enable = true;
                Type = StringInfoType.RegisterSetup;
                // With these defaults the new object is enabled, uses RegisterSetup and has an
                // empty address, so the Variable rule reports an error until an abbreviation is
                // set.
                Variable = AddressInfo.CreateAsChild();
            }

            base.Child_Create();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only edits inside the Variable address trigger a recheck here; changes in any other
            // child are ignored.
            if (e.ChildObject == Variable)
            {
                CheckRulesAndNotifyChanged(VariableProperty);
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The Variable rule reads Enable and Type, so a change to either must rerun Variable's
            // rules.
            BusinessRules.AddRule(new Dependency(EnableProperty, VariableProperty));
            BusinessRules.AddRule(new Dependency(TypeProperty, VariableProperty));

            AddVariableBusinessRule();
        }

        /// <summary>
        /// Static initialiser: the message is resolved through StringParser once, when the type is
        /// first used, not on each rule run.
        /// </summary>
        private static string ADDRESS_IS_NOT_EMPTY =
            StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}");
        private void AddVariableBusinessRule()
        {
            Lambda rule = new Lambda(VariableProperty, t =>
            {
                StringInfo entity = t.Target as StringInfo;
                // Example: Enable true, Type RegisterSetup and Abbreviation "" gives the error;
                // Enable false or any other Type gives none. Variable is read without a null
                // check, which relies on both Create and Fetch always assigning it.
                if (entity.Enable && entity.Type == StringInfoType.RegisterSetup && string.IsNullOrEmpty(entity.Variable.Abbreviation))
                {
                    t.AddErrorResult(ADDRESS_IS_NOT_EMPTY);
                }
            });
            BusinessRules.AddRule(rule);
        }

        public static StringInfo FetchAsChild(StringInfoDto stringInfoDto)
        {
            return DataPortal.FetchChild<StringInfo>(stringInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(StringInfoDto stringInfoDto)
        {
            if (stringInfoDto == null)
            {
                throw new ArgumentNullException("stringInfoDto");
            }

            using (BypassPropertyChecks)
            {
                {
                    // The DTO enum is converted with FromDto, and Save converts back with ToDto.
                    Type = stringInfoDto.Type.FromDto();
                    Constant = stringInfoDto.Constant;
                    // A null DTO address gives a new empty Variable, so Variable is never null.
                    if (stringInfoDto.Variable != null)
                    {
                        Variable = AddressInfo.FetchAsChild(stringInfoDto.Variable);
                    }
                    else
                    {
                        Variable = AddressInfo.CreateAsChild();
                    }
                    Enable = stringInfoDto.Enable;
                }
            }
        }

        public void Save(StringInfoDto stringInfoDto)
        {
            if (stringInfoDto == null)
            {
                throw new ArgumentNullException("stringInfoDto");
            }

            // Fills the caller's DTO in place; nothing new is returned.
            stringInfoDto.Type = Type.ToDto();
            stringInfoDto.Constant = Constant;
            if (Variable != null)
            {
                // An existing address DTO is reused and overwritten, and a new one is made only
                // when the DTO has none.
                if (stringInfoDto.Variable == null)
                {
                    stringInfoDto.Variable = new AddressInfoDto();
                }

                Variable.Save(stringInfoDto.Variable);
            }
            stringInfoDto.Enable = Enable;
        }
        #endregion
    }
}
