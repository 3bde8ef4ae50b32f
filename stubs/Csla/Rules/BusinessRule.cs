// Stand-in for Csla's rule types (Csla.Rules): IBusinessRule, BusinessRule, PropertyRule, RuleContext and the
// results a rule leaves, as the models' custom rules derive from and call them.
using System;
using System.Collections.Generic;
using Csla.Core;

namespace Csla.Rules
{
    public interface IBusinessRule
    {
        IPropertyInfo PrimaryProperty { get; }
        List<IPropertyInfo> AffectedProperties { get; }
        List<IPropertyInfo> InputProperties { get; }
        string RuleName { get; }
        int Priority { get; }
        bool CanRunAsAffectedProperty { get; }
        bool CanRunInCheckRules { get; }
        void Execute(RuleContext context);
    }

    /// <summary>A rule on a property (or on the whole object when PrimaryProperty is null).</summary>
    public abstract class BusinessRule : IBusinessRule
    {
        private string _ruleName;

        /// <summary>The rule's position among its object's rules; names the rule the same way in every copy.</summary>
        internal int Index { get; set; }

        protected BusinessRule() { }

        protected BusinessRule(IPropertyInfo primaryProperty)
        {
            PrimaryProperty = primaryProperty;
        }

        private IPropertyInfo _primaryProperty;

        /// <summary>The property the rule checks; it is also one of the properties the rule affects.</summary>
        public virtual IPropertyInfo PrimaryProperty
        {
            get => _primaryProperty;
            set
            {
                if (_primaryProperty != null)
                    AffectedProperties.Remove(_primaryProperty);
                _primaryProperty = value;
                if (value != null && !AffectedProperties.Contains(value))
                    AffectedProperties.Insert(0, value);
            }
        }

        public List<IPropertyInfo> AffectedProperties { get; } = new List<IPropertyInfo>();

        public List<IPropertyInfo> InputProperties { get; set; } = new List<IPropertyInfo>();

        /// <summary>Unique among the rules of an object, e.g. "rule://MaxLength/Name#3".</summary>
        public string RuleName
        {
            get => _ruleName ?? $"rule://{GetType().Name}/{PrimaryProperty?.Name ?? "(object)"}#{Index}";
            protected set => _ruleName = value;
        }

        public int Priority { get; set; }

        public bool CanRunAsAffectedProperty { get; set; } = true;

        public bool CanRunInCheckRules { get; set; } = true;

        protected virtual void Execute(RuleContext context) { }

        void IBusinessRule.Execute(RuleContext context) => Execute(context);

        /// <summary>Stores a value on the target as a rule's output.</summary>
        protected void LoadProperty(object obj, IPropertyInfo propertyInfo, object newValue)
        {
            ((Core.BusinessBase)obj).LoadPropertyFromRule(propertyInfo, newValue);
        }

        protected object ReadProperty(object obj, IPropertyInfo propertyInfo)
        {
            return ((Core.BusinessBase)obj).ReadPropertyForRule(propertyInfo);
        }
    }

    /// <summary>A property rule with a message given as text or as a function.</summary>
    public abstract class PropertyRule : BusinessRule
    {
        protected PropertyRule() { }

        protected PropertyRule(IPropertyInfo propertyInfo) : base(propertyInfo) { }

        public string MessageText { get; set; }

        public Func<string> MessageDelegate { get; set; }

        protected virtual string GetMessage()
        {
            if (MessageDelegate != null)
                return MessageDelegate();
            return MessageText ?? $"{PrimaryProperty?.FriendlyName} is not valid.";
        }
    }

    /// <summary>What a rule reported.</summary>
    public class RuleResult
    {
        public RuleResult(string ruleName, IPropertyInfo property, string description, RuleSeverity severity)
        {
            RuleName = ruleName;
            PrimaryProperty = property;
            Description = description;
            Severity = severity;
        }

        public string RuleName { get; }
        public IPropertyInfo PrimaryProperty { get; }
        public string Description { get; }
        public RuleSeverity Severity { get; }
        public bool Success => Severity == RuleSeverity.Success;
    }

    /// <summary>The target, input values and results of one run of a rule.</summary>
    public class RuleContext
    {
        internal RuleContext(object target, IBusinessRule rule)
            : this(target, rule, new List<RuleResult>(), new Dictionary<IPropertyInfo, object>()) { }

        private RuleContext(object target, IBusinessRule rule, List<RuleResult> results, Dictionary<IPropertyInfo, object> outputs)
        {
            Target = target;
            Rule = rule;
            Results = results;
            OutputPropertyValues = outputs;
            InputPropertyValues = new Dictionary<IPropertyInfo, object>();
            if (target is Core.BusinessBase bb)
            {
                if (rule.PrimaryProperty != null)
                    InputPropertyValues[rule.PrimaryProperty] = bb.ReadPropertyForRule(rule.PrimaryProperty);
                foreach (var p in rule.InputProperties)
                    InputPropertyValues[p] = bb.ReadPropertyForRule(p);
            }
        }

        public object Target { get; }

        public IBusinessRule Rule { get; }

        public Dictionary<IPropertyInfo, object> InputPropertyValues { get; }

        public Dictionary<IPropertyInfo, object> OutputPropertyValues { get; }

        public List<RuleResult> Results { get; }

        public void AddErrorResult(string description) => Add(Rule.PrimaryProperty, description, RuleSeverity.Error);

        public void AddErrorResult(IPropertyInfo property, string description) => Add(property, description, RuleSeverity.Error);

        public void AddWarningResult(string description) => Add(Rule.PrimaryProperty, description, RuleSeverity.Warning);

        public void AddWarningResult(IPropertyInfo property, string description) => Add(property, description, RuleSeverity.Warning);

        public void AddInformationResult(string description) => Add(Rule.PrimaryProperty, description, RuleSeverity.Information);

        /// <summary>A value the rule sets on the target once it has run.</summary>
        public void AddOutValue(IPropertyInfo property, object value) => OutputPropertyValues[property] = value;

        /// <summary>The value the rule gives its primary property (set on the object once the rule has run).</summary>
        public void AddOutValue(object value) => AddOutValue(Rule.PrimaryProperty, value);

        /// <summary>A context for an inner rule: same target, the inner rule's inputs, results shared with this one.</summary>
        public RuleContext GetChainedContext(IBusinessRule innerRule) => new RuleContext(Target, innerRule, Results, OutputPropertyValues);

        private void Add(IPropertyInfo property, string description, RuleSeverity severity)
        {
            Results.Add(new RuleResult(Rule.RuleName, property, description, severity));
        }
    }
}

namespace Csla.Rules
{
    /// <summary>A property rule given as a delegate.</summary>
    public class SimpleRule : BusinessRule
    {
        private readonly Action<RuleContext> _rule;

        public SimpleRule(IPropertyInfo primaryProperty, Action<RuleContext> rule) : base(primaryProperty) { _rule = rule; }

        protected override void Execute(RuleContext context) => _rule(context);
    }
}
