namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    /// <summary>
    /// 添加数据类型的信息
    /// </summary>
    public class AddDataTypeCategoryInfo : BusinessBase<AddDataTypeCategoryInfo>
    {
        /// <summary>
        /// Name Property.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty =
            RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDataTypeCategoryInfo"/> class.
        /// </summary>
        /// <param name="deviceId">设备Id</param>
        public AddDataTypeCategoryInfo(int deviceId)
        {
            this.DeviceId = deviceId;
        }

        /// <summary>
        /// Gets or sets 设备Id
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public string Name
        {
            get { return this.GetProperty<string>(NameProperty); }
            set { this.SetProperty<string>(NameProperty, value); }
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
                // Raises IsValid so bindings refresh the OK state as soon as the name changes.
                this.OnPropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.BusinessRules.AddRule(new Required(NameProperty, StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckNullName}")));
            // The Required rule rejects an empty name. This rule adds the duplicate check for the
            // same device.
            this.BusinessRules.AddRule(new NameValidRule());
        }

        /// <summary>
        /// 检查属性
        /// </summary>
        public void CheckRules()
        {
            // Runs the rules for Name alone. This lets callers revalidate when existing categories
            // change without editing Name.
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
            }

            /// <summary>
            /// 执行业务规则
            /// </summary>
            /// <param name="context">规则上下文</param>
            protected override void Execute(RuleContext context)
            {
                var addDataTypeCategoryInfo = (AddDataTypeCategoryInfo)context.Target;
                // The duplicate check ignores case, so "Motor" clashes with "motor". Unlike
                // DataTypeCategoryInfo, this rule does not reject dots.
                if (HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.GetDataTypeCategorys(addDataTypeCategoryInfo.DeviceId).Any(t => t.Equals(addDataTypeCategoryInfo.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.CheckSameName}"));
                }
            }
        }
    }
}
