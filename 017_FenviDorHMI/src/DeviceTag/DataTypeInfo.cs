/*
 * Editable business object for one named data type, with a description and a child list of
 * members, loaded from a DataTypeData record. Load copies the record's fields and builds the
 * member list through the dependency resolver. Validation requires a name, and NameValidRule
 * rejects a name that contains a dot or that another data type in the parent DataTypeInfoList also
 * uses. A Name change raises a change notice for IsValid so that bindings re-read it.
 */
using System;
using System.Linq;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    public class  DataTypeInfo : DataModelBase<DataTypeInfo,DataTypeData>
    {

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        /// Registered as a Child relationship, so CSLA treats the member list as owned by this
        /// object.
        /// </summary>
        public static readonly PropertyInfo<DataTypeMemberInfoList> MembersProperty = RegisterProperty<DataTypeMemberInfoList>(c => c.Members, RelationshipTypes.Child);
        public DataTypeMemberInfoList Members
        {
            get { return GetProperty(MembersProperty); }
            set { SetProperty(MembersProperty, value); }
        }


        private readonly IDependencyResolver _resolver;

        public DataTypeInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            _resolver = resolver;
        }

        [NotNull]
        public DataTypeInfo Load([NotNull] DataTypeData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;

            // Property checks are bypassed, so the copied values do not run the business rules on
            // each assignment.
            using (BypassPropertyChecks)
            {
                Name = data.Name;
                Description = data.Description;
                Members = new DataTypeMemberInfoList(_resolver).Load(data.Members);
            }

            return this;
        }


        private class NameValidRule : BusinessRule
        {
            public NameValidRule()
                : base(NameProperty)
            {
                // Priority 2 runs this rule after the Required rule at the default priority 0.
                // CSLA does not run later priorities once an earlier rule is broken, so Execute
                // only sees a non-empty Name.
                Priority = 2;
            }

            protected override void Execute(RuleContext context)
            {
                var target = (DataTypeInfo)context.Target;
                // The data type itself is in the parent list, so a count above one means a
                // duplicate. With names A, B, A in the list, the count for each A is 2 and both
                // get the error.
                var res = ((DataTypeInfoList)target.Parent).Where(t => t.Name.Equals(target.Name));
                if (res.Count > 1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckSameName}"));
                }
                // Dots separate the category, type and member parts of the names that
                // DataTypeMemberItemViewModel builds, and this rule rejects a name that contains
                // one.
                if (target.Name.Contains("."))
                {
                    context.AddErrorResult(StringParser.Parse("${res:DeviceTag_NameInvalid}"));
                }
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Required(NameProperty, StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckNullName}")));
            BusinessRules.AddRule(new NameValidRule());
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == NameProperty)
            {
                OnPropertyChanged("IsValid");
            }
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules(NameProperty);
        }
    }
}
