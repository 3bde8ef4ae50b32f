// Stand-in for ContinuousLinq's property-access analysis: finds the member paths that an expression reads
// from its parameter (t => t.A.B reads A of t and B of t.A) and watches them on one object, so a live query
// or a reaction re-runs when one of them changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using ContinuousLinq.WeakEvents;

namespace ContinuousLinq
{
    /// <summary>One member read from the parameter (the root has none) and the members read from its value.</summary>
    internal sealed class PropertyPath
    {
        public readonly MemberInfo Member;
        public readonly Dictionary<string, PropertyPath> Children = new Dictionary<string, PropertyPath>();

        private PropertyPath(MemberInfo member)
        {
            Member = member;
        }

        public bool IsEmpty { get { return Children.Count == 0; } }

        /// <summary>The paths that <paramref name="expression"/> reads from its first parameter.</summary>
        public static PropertyPath Of(LambdaExpression expression)
        {
            var root = new PropertyPath(null);
            if (expression != null && expression.Parameters.Count > 0)
                new Finder(root, expression.Parameters[0]).Visit(expression.Body);
            return root;
        }

        /// <summary>Joins several expressions' paths into one tree.</summary>
        public static PropertyPath Of(IEnumerable<LambdaExpression> expressions)
        {
            var root = new PropertyPath(null);
            foreach (var expression in expressions)
                if (expression != null && expression.Parameters.Count > 0)
                    new Finder(root, expression.Parameters[0]).Visit(expression.Body);
            return root;
        }

        /// <summary>The paths that the expressions read from captured objects (this, closures), by object.</summary>
        public static Dictionary<object, PropertyPath> OfConstants(IEnumerable<LambdaExpression> expressions)
        {
            var roots = new Dictionary<object, PropertyPath>(ReferenceComparer.Instance);
            foreach (var expression in expressions)
                if (expression != null)
                    new Finder(null, null) { Constants = roots }.Visit(expression.Body);
            return roots;
        }

        public object GetValue(object target)
        {
            if (target == null) return null;
            try
            {
                var property = Member as PropertyInfo;
                if (property != null) return property.GetValue(target, null);
                var field = Member as FieldInfo;
                return field != null ? field.GetValue(target) : null;
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        private sealed class Finder : ExpressionVisitor
        {
            private readonly PropertyPath _root;
            private readonly ParameterExpression _parameter;
            public Dictionary<object, PropertyPath> Constants;

            public Finder(PropertyPath root, ParameterExpression parameter)
            {
                _root = root;
                _parameter = parameter;
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                var chain = new List<MemberInfo>();
                Expression current = node;
                while (true)
                {
                    var member = current as MemberExpression;
                    if (member != null)
                    {
                        chain.Add(member.Member);
                        current = member.Expression;
                        continue;
                    }
                    var unary = current as UnaryExpression;
                    if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.TypeAs))
                    {
                        current = unary.Operand;
                        continue;
                    }
                    break;
                }
                PropertyPath path;
                var constant = current as ConstantExpression;
                if (Constants != null && constant != null && constant.Value != null)
                {
                    if (!Constants.TryGetValue(constant.Value, out path))
                        Constants[constant.Value] = path = new PropertyPath(null);
                }
                else if (_parameter != null && current == _parameter)
                    path = _root;
                else
                    return base.VisitMember(node);

                for (var i = chain.Count - 1; i >= 0; i--)
                {
                    PropertyPath child;
                    if (!path.Children.TryGetValue(chain[i].Name, out child))
                        path.Children[chain[i].Name] = child = new PropertyPath(chain[i]);
                    path = child;
                }
                return node;
            }
        }
    }

    /// <summary>Watches a <see cref="PropertyPath"/> tree on one object and calls back on any change in it.</summary>
    internal sealed class PropertyPathWatcher : IDisposable
    {
        private readonly PropertyPath _path;
        private readonly Action _changed;
        private readonly Dictionary<string, PropertyPathWatcher> _children = new Dictionary<string, PropertyPathWatcher>();
        private object _target;

        public PropertyPathWatcher(PropertyPath path, object target, Action changed)
        {
            _path = path;
            _changed = changed;
            _target = target;
            Attach();
        }

        private void Attach()
        {
            if (_target == null || _path.IsEmpty) return;
            var notifier = _target as INotifyPropertyChanged;
            if (notifier != null)
                WeakPropertyChangedEventManager.Register(notifier, this, (w, s, e) => w.OnPropertyChanged(e.PropertyName));
            foreach (var child in _path.Children.Values)
                if (!child.IsEmpty)
                    _children[child.Member.Name] = new PropertyPathWatcher(child, child.GetValue(_target), _changed);
        }

        private void OnPropertyChanged(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                foreach (var child in _path.Children.Values) Rewatch(child);
                _changed();
                return;
            }
            PropertyPath path;
            if (!_path.Children.TryGetValue(name, out path)) return;
            Rewatch(path);
            _changed();
        }

        private void Rewatch(PropertyPath child)
        {
            if (child.IsEmpty) return;
            PropertyPathWatcher old;
            if (_children.TryGetValue(child.Member.Name, out old)) old.Dispose();
            _children[child.Member.Name] = new PropertyPathWatcher(child, child.GetValue(_target), _changed);
        }

        public void Dispose()
        {
            foreach (var child in _children.Values) child.Dispose();
            _children.Clear();
            if (_target != null) WeakPropertyChangedEventManager.Unregister(_target, this);
            _target = null;
        }
    }
}
