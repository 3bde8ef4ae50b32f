namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Linq.Expressions;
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

    /// <summary>
    /// The object represents the entire data group inside a project.
    /// </summary>
    public class DataTypeCategoryInfo : DataModelBase<DataTypeCategoryInfo, DataTypeCategoryData>
    {
        /// <summary>
        /// Name Property.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// DataTypes Property.
        /// </summary>
        public static readonly PropertyInfo<DataTypeInfoList> DataTypesProperty =
            RegisterProperty<DataTypeInfoList>(c => c.DataTypes, RelationshipTypes.Child);

        /// <summary>
        /// The IDependencyResolver.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeCategoryInfo"/> class.
        /// </summary>
        /// <param name="resolver">The IDependencyResolver.</param>
        public DataTypeCategoryInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            this._resolver = resolver;
        }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public string Name
        {
            get { return this.GetProperty<string>(NameProperty); }
            // LoadProperty stores the value without raising change events or running rules, unlike
            // SetProperty on DataTypes. Call CheckRules after a rename to validate it.
            set { this.LoadProperty<string>(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets DataTypes.
        /// </summary>
        public DataTypeInfoList DataTypes
        {
            get { return this.GetProperty(DataTypesProperty); }
            set { this.SetProperty(DataTypesProperty, value); }
        }

        /// <summary>
        /// Load data.
        /// </summary>
        /// <param name="data">The DataTypeCategoryData.</param>
        /// <returns>The DataTypeCategoryInfo object.</returns>
        [NotNull]
        public DataTypeCategoryInfo Load([NotNull] DataTypeCategoryData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Data is set before the properties. The child list is loaded inside
            // BypassPropertyChecks, so loading does not trigger the business rules.
            this.Data = data;
            using (this.BypassPropertyChecks)
            {
                this.Name = data.Name;
                // A new child list is resolved for each load, so reloading replaces any earlier
                // DataTypes.
                this.DataTypes = IoC.Resolve<DataTypeInfoList>().Load(data.DataTypes);
            }

            return this;
        }

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.BusinessRules.AddRule(new Required(NameProperty, StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckNullName}")));
            this.BusinessRules.AddRule(new NameValidRule());
        }

        /// <summary>
        /// 发生属性改变
        /// </summary>
        /// <param name="property">属性</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            if (property == NameProperty)
            {
                this.OnPropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// 检查属性
        /// </summary>
        public void CheckRules()
        {
            this.BusinessRules.CheckRules(NameProperty);
        }

        /// <summary>
        /// 名称验证规则
        /// </summary>
        private class NameValidRule : BusinessRule
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NameValidRule"/> class.
            /// </summary>
            public NameValidRule()
                : base(NameProperty)
            {
                // Priority 2 makes this rule run after the default-priority Required rule, so it
                // reaches Name once Required has been checked.
                this.Priority = 2;
            }

            /// <summary>
            /// 执行业务规则
            /// </summary>
            /// <param name="context">规则上下文</param>
            protected override void Execute(RuleContext context)
            {
                var dataTypeCategory = (DataTypeCategoryInfo)context.Target;

                // Count > 1 because this category is itself in the parent list. The comparison is
                // case-sensitive here, unlike the add dialog. It assumes Parent is a
                // DataTypeCategoryInfoList and that the names are not null.
                if (((DataTypeCategoryInfoList)dataTypeCategory.Parent).Where(t => t.Name.Equals(dataTypeCategory.Name)).Count > 1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckSameName}"));
                }

                // A dot is rejected because dots separate the parts of a tag path.
                if (dataTypeCategory.Name.Contains("."))
                {
                    context.AddErrorResult(StringParser.Parse("${res:DeviceTag_NameInvalid}"));
                }
            }
        }
    }
}
