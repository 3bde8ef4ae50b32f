/*
 * A CSLA business rule that keeps the reverse property (the rule's primary property) false
 * whenever the ratio input property is false. When ratio is true the rule leaves the reverse
 * property unchanged.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;

namespace FenviDor.Components.Parts.MovePart
{
	/// <summary>
	/// 比例反向依赖规则类。
	/// </summary>
	public sealed class RatioReverseDependentRule : CommonBusinessRule
	{
		private readonly IPropertyInfo _ratioProperty;

		/// <summary>
		/// 初始化比例反向依赖规则的新实例。
		/// </summary>
		/// <param name="ratioProperty">源属性信息。</param>
		/// <param name="reverseProperty">目标属性信息。</param>
		public RatioReverseDependentRule([NotNull] IPropertyInfo ratioProperty, [NotNull] IPropertyInfo reverseProperty)
		{
			if (ratioProperty == null) throw new ArgumentNullException("ratioProperty");
			if (reverseProperty == null) throw new ArgumentNullException("reverseProperty");
			PrimaryProperty = reverseProperty;
            _ratioProperty = ratioProperty;
            // Listing ratio as the only input makes the rule engine put its value into
            // InputPropertyValues, where Execute reads it by _ratioProperty.
            InputProperties = new List<IPropertyInfo> { ratioProperty };
		}

		/// <summary>
		/// 执行业务规则逻辑代码。
		/// </summary>
		/// <param name="context">规则在运行时上下文信息。</param>
		protected override void Execute([NotNull] RuleContext context)
		{
			if (context == null) throw new ArgumentNullException("context");
			base.Execute(context);
			// The unboxing cast requires the ratio property to hold a bool; a null value or any
			// other type throws here.
			var ratio = (bool)context.InputPropertyValues[_ratioProperty];
            if (!ratio)
            {
                // Only the false case writes an out value. For example, ratio false sets reverse
                // to false, while ratio true writes nothing, so reverse keeps whatever it held.
                context.AddOutValue(PrimaryProperty, false);
            }
		}
	}
}
