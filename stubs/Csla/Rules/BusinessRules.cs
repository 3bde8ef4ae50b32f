// Stand-in for Csla's rule engine (Csla.Rules): the rules of one object, run when a property changes and on
// CheckRules, with the broken-rule results that IsValid reports.
using System;
using System.Collections.Generic;
using System.Linq;
using Csla.Core;

namespace Csla.Rules
{
    public enum RuleSeverity
    {
        Error,
        Warning,
        Information,
        Success
    }


    /// <summary>One message a rule left on a property.</summary>
    [Serializable]
    public class BrokenRule
    {
        public string RuleName { get; internal set; }
        public string Description { get; internal set; }
        public string Property { get; internal set; }
        public RuleSeverity Severity { get; internal set; }
        public string OriginProperty { get; internal set; }
        public int Priority { get; internal set; }

        public override string ToString() => Description;
    }

    [Serializable]
    public class BrokenRulesCollection : List<BrokenRule>
    {
        public BrokenRulesCollection() { }

        public BrokenRulesCollection(IEnumerable<BrokenRule> rules) : base(rules) { }

        public override string ToString() => string.Join(Environment.NewLine, this.Select(r => r.Description));
    }

    /// <summary>The broken rules of one object of a graph (see BusinessRules.GetAllBrokenRules).</summary>
    public class BrokenRulesNode
    {
        public object Object { get; internal set; }
        public BrokenRulesCollection BrokenRules { get; internal set; }
    }

    /// <summary>Thrown when an object that is not valid is saved.</summary>
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
    }

    /// <summary>The rules of one business object and their current results.</summary>
    public class BusinessRules
    {
        private readonly Core.BusinessBase _target;
        private readonly List<IBusinessRule> _rules = new List<IBusinessRule>();
        private readonly BrokenRulesCollection _broken;
        private readonly HashSet<string> _running = new HashSet<string>();

        /// <param name="broken">The target's broken rules, kept by the target so they survive cloning and undo.</param>
        internal BusinessRules(Core.BusinessBase target, BrokenRulesCollection broken)
        {
            _target = target;
            _broken = broken;
        }

        public void AddRule(IBusinessRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException(nameof(rule));
            if (rule is BusinessRule br)
                br.Index = _rules.Count;
            _rules.Add(rule);
        }

        /// <summary>
        /// A rule given as a test of the target: where the test answers false, the property gets an error with the
        /// message of <paramref name="messageDelegate"/>.
        /// </summary>
        public void AddRule<T>(IPropertyInfo primaryProperty, Func<T, bool> ruleHandler, Func<string> messageDelegate)
        {
            AddRule(new SimpleRule(primaryProperty, context =>
            {
                if (!ruleHandler((T)context.Target))
                    context.AddErrorResult(messageDelegate());
            }));
        }

        /// <summary>No rule has left an error.</summary>
        public bool IsValid => _broken.All(r => r.Severity != RuleSeverity.Error);

        public BrokenRulesCollection GetBrokenRules() => new BrokenRulesCollection(_broken);

        /// <summary>Runs every rule that may run in CheckRules; returns the names of the properties they touched.</summary>
        public List<string> CheckRules()
        {
            var affected = new List<string>();
            foreach (var group in _rules.Where(r => r.CanRunInCheckRules).GroupBy(r => r.PrimaryProperty?.Name))
                RunRules(group, affected);
            if (!affected.Contains(string.Empty) && _rules.Count > 0)
                affected.Add(string.Empty);
            _target.RaiseValidationComplete();
            return affected;
        }

        /// <summary>
        /// Runs the rules of a property and the rules that take it as input, then the rules of the properties they
        /// name as affected; returns the names of the property and of every property touched.
        /// </summary>
        public List<string> CheckRules(IPropertyInfo property)
        {
            var affected = new List<string> { property.Name };
            // A rule that changes a property runs that property's rules too, but never its own property's again.
            if (!_running.Add(property.Name))
                return affected;
            try
            {
                var first = _rules.Where(r => Same(r.PrimaryProperty, property) || r.InputProperties.Any(p => Same(p, property))).ToList();
                RunRules(first, affected);
                var more = first.SelectMany(r => r.AffectedProperties).Where(p => !Same(p, property)).Distinct().ToList();
                foreach (var p in more)
                {
                    if (!affected.Contains(p.Name))
                        affected.Add(p.Name);
                    RunRules(_rules.Where(r => Same(r.PrimaryProperty, p) && r.CanRunAsAffectedProperty && !first.Contains(r)), affected);
                }
            }
            finally
            {
                _running.Remove(property.Name);
            }
            _target.RaiseValidationComplete();
            return affected;
        }

        private static bool Same(IPropertyInfo a, IPropertyInfo b) => a != null && b != null && a.Name == b.Name;

        /// <summary>
        /// Runs rules in priority order. Once a rule has left an error on a property, the rules of that property with
        /// a higher priority number are skipped. A rule's exception is recorded as that rule's error.
        /// </summary>
        private void RunRules(IEnumerable<IBusinessRule> rules, List<string> affected)
        {
            var stoppedAt = new Dictionary<string, int>();
            foreach (var rule in rules.OrderBy(r => r.Priority).ToList())
            {
                var key = rule.PrimaryProperty?.Name ?? string.Empty;
                _broken.RemoveAll(b => b.RuleName == rule.RuleName);
                if (stoppedAt.TryGetValue(key, out var priority) && rule.Priority > priority)
                    continue;
                var context = new RuleContext(_target, rule);
                try
                {
                    rule.Execute(context);
                }
                catch (Exception ex)
                {
                    // A rule that throws is broken itself: its exception is its error, and it sets no value.
                    context = new RuleContext(_target, rule);
                    context.AddErrorResult(rule.PrimaryProperty, rule.RuleName + ": " + ex.Message);
                }
                foreach (var result in context.Results)
                {
                    _broken.Add(new BrokenRule
                    {
                        RuleName = rule.RuleName,
                        Description = result.Description,
                        Property = result.PrimaryProperty?.Name ?? key,
                        Severity = result.Severity,
                        OriginProperty = key,
                        Priority = rule.Priority
                    });
                    if (result.Severity == RuleSeverity.Error && !stoppedAt.ContainsKey(key))
                        stoppedAt[key] = rule.Priority;
                }
                foreach (var output in context.OutputPropertyValues)
                {
                    _target.LoadPropertyFromRule(output.Key, output.Value);
                    if (!affected.Contains(output.Key.Name))
                        affected.Add(output.Key.Name);
                }
                if (rule.PrimaryProperty != null && !affected.Contains(rule.PrimaryProperty.Name))
                    affected.Add(rule.PrimaryProperty.Name);
                foreach (var p in rule.AffectedProperties)
                    if (!affected.Contains(p.Name))
                        affected.Add(p.Name);
            }
        }

        /// <summary>The broken rules of an object and of every business object below it.</summary>
        public static List<BrokenRulesNode> GetAllBrokenRules(object root)
        {
            var result = new List<BrokenRulesNode>();
            Collect(root, result, new HashSet<object>());
            return result;
        }

        private static void Collect(object obj, List<BrokenRulesNode> result, HashSet<object> seen)
        {
            if (obj == null || !seen.Add(obj))
                return;
            if (obj is Core.BusinessBase bb)
            {
                result.Add(new BrokenRulesNode { Object = bb, BrokenRules = bb.Rules.GetBrokenRules() });
                foreach (var child in bb.FieldManagerChildren())
                    Collect(child, result, seen);
            }
            else if (obj is IEditableCollection && obj is System.Collections.IEnumerable items)
            {
                foreach (var item in items)
                    Collect(item, result, seen);
            }
        }
    }
}

namespace Csla.Core
{
    /// <summary>An object whose rules can be run on demand.</summary>
    public interface ICheckRules
    {
        void CheckRules();
        Rules.BrokenRulesCollection GetBrokenRules();
    }
}
