/*
 * Editable business object for one member of a data type: a name, a data type name and a
 * description, loaded from a DataTypeMemberData record with property checks bypassed. Name and
 * DataType are required. NameValidRule rejects a name that contains a dot or that another member
 * in the parent DataTypeMemberInfoList also uses. Unlike DataTypeInfo, a change to Name or
 * DataType re-runs that property's rules at once and then raises a change notice for IsValid.
 * CheckRules lets a caller validate both properties on demand, as DataTypeDataViewModel does for a
 * newly added member.
 */
using System;
using System.Linq;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    public class DataTypeMemberInfo : DataModelBase<DataTypeMemberInfo,DataTypeMemberData>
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

        public static readonly PropertyInfo<string> DataTypeProperty = RegisterProperty<string>(c => c.DataType);
        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        [NotNull]
        public DataTypeMemberInfo Load([NotNull] DataTypeMemberData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;

            using (BypassPropertyChecks)
            {
                Name = data.Name;
                Description = data.Description;
                DataType = data.DataType;
            }

            return this;
        }

        private class NameValidRule : BusinessRule
        {
            public NameValidRule()
                : base(NameProperty)
            {
                // As in DataTypeInfo, this runs after the Required rules, so Execute is not
                // reached with a missing Name.
                Priority = 2;
            }

            protected override void Execute(RuleContext context)
            {
                var target = (DataTypeMemberInfo)context.Target;
                // Counts the members of the parent list that share this name, including this
                // member. With members Speed, Torque, Speed, the count is 2 for each Speed, and
                // both get the error.
                var res = ((DataTypeMemberInfoList)target.Parent).Where(t => t.Name.Equals(target.Name));
                if (res.Count > 1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckSameName}"));
                }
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
            BusinessRules.AddRule(new Required(DataTypeProperty, StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckNullDataType}")));
            BusinessRules.AddRule(new NameValidRule());
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules(NameProperty);
            BusinessRules.CheckRules(DataTypeProperty);
        }
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == NameProperty)
            {
                // Rechecked explicitly so the broken-rule state is current before IsValid is
                // announced.
                BusinessRules.CheckRules(NameProperty);
                OnPropertyChanged("IsValid");
            }
            if (property == DataTypeProperty)
            {
                BusinessRules.CheckRules(DataTypeProperty);
                OnPropertyChanged("IsValid");
            }
        }

       
    }
}
