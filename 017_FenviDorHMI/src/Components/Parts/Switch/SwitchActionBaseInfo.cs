/*
 * Abstract base for switch action data models built on DataModelBase. Derived types supply the
 * execution condition, action and function, and the base adds a registered Content string that is
 * kept out of synchronisation.
 */
using System;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Switch
{
    public abstract class SwitchActionBaseInfo<T, TData> : DataModelBase<T, TData>,ISwitchActionBase
        where T : SwitchActionBaseInfo<T, TData>
        where TData : class
    {
        public abstract SwitchExecutionConditionType ExecutionCondition { get; set; }

        public abstract SwitchActionType Action { get; set; }

        public abstract SwitchFunctionType Function { get; set; }

        public static readonly PropertyInfo<string> ContentProperty = RegisterProperty<string>(c => c.Content);
        public string Content
        {
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }
        /// <summary>
        /// Content changes report false here, so they are not synchronised. Every other property
        /// falls through to the base rule.
        /// </summary>
        protected override bool IsPropertyNeedSync(IPropertyInfo property)
        {
            if (property == ContentProperty)
            {
                return false;
            }
            return base.IsPropertyNeedSync(property);
        }
    }
}
