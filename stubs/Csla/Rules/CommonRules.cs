// Stand-in for Csla's ready-made rules (Csla.Rules.CommonRules) that the models add: Lambda, Dependency, Required,
// MaxLength, MinValue, MaxValue, and the CommonBusinessRule base of the models' own rules.
using System;
using System.Collections;
using Csla.Core;

namespace Csla.Rules.CommonRules
{
    /// <summary>Base of simple property rules with a message and a severity.</summary>
    public abstract class CommonBusinessRule : PropertyRule
    {
        protected CommonBusinessRule() { }

        protected CommonBusinessRule(IPropertyInfo primaryProperty) : base(primaryProperty) { }

        public RuleSeverity Severity { get; set; } = RuleSeverity.Error;
    }

    /// <summary>A rule given as a delegate.</summary>
    public class Lambda : BusinessRule
    {
        private readonly Action<RuleContext> _rule;

        public Lambda(Action<RuleContext> rule) { _rule = rule; }

        public Lambda(IPropertyInfo primaryProperty, Action<RuleContext> rule) : base(primaryProperty) { _rule = rule; }

        protected override void Execute(RuleContext context) => _rule(context);
    }

    /// <summary>When the primary property changes, the rules of the dependent properties run too.</summary>
    public class Dependency : BusinessRule
    {
        public Dependency(IPropertyInfo primaryProperty, params IPropertyInfo[] dependencyProperties) : base(primaryProperty)
        {
            AffectedProperties.AddRange(dependencyProperties);
        }
    }

    /// <summary>The value must be given: not null and, for text, not empty.</summary>
    public class Required : CommonBusinessRule
    {
        public Required(IPropertyInfo primaryProperty) : base(primaryProperty) { }

        public Required(IPropertyInfo primaryProperty, string message) : this(primaryProperty) { MessageText = message; }

        public Required(IPropertyInfo primaryProperty, Func<string> messageDelegate) : this(primaryProperty) { MessageDelegate = messageDelegate; }

        protected override string GetMessage() =>
            MessageDelegate != null || MessageText != null ? base.GetMessage() : $"{PrimaryProperty.FriendlyName} required";

        protected override void Execute(RuleContext context)
        {
            context.InputPropertyValues.TryGetValue(PrimaryProperty, out var value);
            if (value == null || (value is string s && string.IsNullOrWhiteSpace(s)))
                context.Results.Add(new RuleResult(RuleName, PrimaryProperty, GetMessage(), Severity));
        }
    }

    /// <summary>Text (or a list) may not be longer than Max.</summary>
    public class MaxLength : CommonBusinessRule
    {
        public MaxLength(IPropertyInfo primaryProperty, int max) : base(primaryProperty) { Max = max; }

        public MaxLength(IPropertyInfo primaryProperty, int max, string message) : this(primaryProperty, max) { MessageText = message; }

        public MaxLength(IPropertyInfo primaryProperty, int max, Func<string> messageDelegate) : this(primaryProperty, max) { MessageDelegate = messageDelegate; }

        public int Max { get; }

        protected override string GetMessage() =>
            MessageDelegate != null || MessageText != null ? base.GetMessage() : $"{PrimaryProperty.FriendlyName} can not exceed {Max} characters";

        protected override void Execute(RuleContext context)
        {
            context.InputPropertyValues.TryGetValue(PrimaryProperty, out var value);
            var length = value is string s ? s.Length : value is ICollection c ? c.Count : 0;
            if (length > Max)
                context.Results.Add(new RuleResult(RuleName, PrimaryProperty, string.Format(GetMessage(), Max), Severity));
        }
    }

    /// <summary>The value may not be less than Min.</summary>
    public class MinValue<T> : CommonBusinessRule where T : IComparable
    {
        public MinValue(IPropertyInfo primaryProperty, T min, Func<string> messageDelegate) : base(primaryProperty)
        {
            Min = min;
            MessageDelegate = messageDelegate;
        }

        public T Min { get; }

        protected override void Execute(RuleContext context)
        {
            context.InputPropertyValues.TryGetValue(PrimaryProperty, out var value);
            if (value is T v && v.CompareTo(Min) < 0)
                context.Results.Add(new RuleResult(RuleName, PrimaryProperty, string.Format(GetMessage(), Min), Severity));
        }
    }

    /// <summary>The value may not be greater than Max.</summary>
    public class MaxValue<T> : CommonBusinessRule where T : IComparable
    {
        public MaxValue(IPropertyInfo primaryProperty, T max, Func<string> messageDelegate) : base(primaryProperty)
        {
            Max = max;
            MessageDelegate = messageDelegate;
        }

        public T Max { get; }

        protected override void Execute(RuleContext context)
        {
            context.InputPropertyValues.TryGetValue(PrimaryProperty, out var value);
            if (value is T v && v.CompareTo(Max) > 0)
                context.Results.Add(new RuleResult(RuleName, PrimaryProperty, string.Format(GetMessage(), Max), Severity));
        }
    }
}
