// Stand-in for ContinuousLinq.Reactive.ReactiveObject: a PropertyChanged base whose subclasses register, once
// per type, reactions (DependsOn<T>.Call(...).OnChanged(path)) that run on each instance when a watched
// property path of that instance changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ContinuousLinq.Reactive
{
    public abstract class ReactiveObject : INotifyPropertyChanged
    {
        private static readonly Dictionary<Type, List<IDependsOn>> Registrations = new Dictionary<Type, List<IDependsOn>>();
        private readonly List<PropertyPathWatcher> _reactions = new List<PropertyPathWatcher>();

        protected ReactiveObject()
        {
            var types = new List<Type>();
            for (var type = GetType(); type != null && type != typeof(ReactiveObject); type = type.BaseType)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                types.Add(type);
            }
            lock (Registrations)
            {
                foreach (var type in types)
                {
                    List<IDependsOn> list;
                    if (!Registrations.TryGetValue(type, out list)) continue;
                    foreach (var dependsOn in list)
                        dependsOn.Attach(this, _reactions);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>While true, no PropertyChanged is raised.</summary>
        public bool SuppressPropertyChanged { get; set; }

        /// <summary>Registers the reactions of the type <typeparamref name="T"/>; call it from the type's static constructor.</summary>
        public static DependsOn<T> Register<T>() where T : ReactiveObject
        {
            var dependsOn = new DependsOn<T>();
            lock (Registrations)
            {
                List<IDependsOn> list;
                if (!Registrations.TryGetValue(typeof(T), out list)) Registrations[typeof(T)] = list = new List<IDependsOn>();
                list.Add(dependsOn);
            }
            return dependsOn;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (SuppressPropertyChanged) return;
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            OnPropertyChanged(NameOf(property.Body));
        }

        private static string NameOf(Expression body)
        {
            var unary = body as UnaryExpression;
            if (unary != null) body = unary.Operand;
            var member = body as MemberExpression;
            if (member == null) throw new ArgumentException("The expression must name a property.", "property");
            return member.Member.Name;
        }
    }

    internal interface IDependsOn
    {
        void Attach(ReactiveObject instance, List<PropertyPathWatcher> reactions);
    }

    /// <summary>The reactions registered for the type <typeparamref name="T"/>.</summary>
    public sealed class DependsOn<T> : IDependsOn where T : ReactiveObject
    {
        private readonly List<DependsOnMethod<T>> _methods = new List<DependsOnMethod<T>>();

        internal DependsOn() { }

        /// <summary>Adds a reaction that calls <paramref name="method"/>; say with OnChanged what it follows.</summary>
        public DependsOnMethod<T> Call(Action<T> method)
        {
            if (method == null) throw new ArgumentNullException("method");
            var dependsOnMethod = new DependsOnMethod<T>(this, method);
            lock (_methods) _methods.Add(dependsOnMethod);
            return dependsOnMethod;
        }

        void IDependsOn.Attach(ReactiveObject instance, List<PropertyPathWatcher> reactions)
        {
            DependsOnMethod<T>[] methods;
            lock (_methods) methods = _methods.ToArray();
            foreach (var method in methods)
                reactions.Add(method.Watch((T)instance));
        }
    }

    /// <summary>One reaction: a method and the property paths whose changes call it.</summary>
    public sealed class DependsOnMethod<T> where T : ReactiveObject
    {
        private readonly DependsOn<T> _owner;
        private readonly Action<T> _method;
        private readonly List<LambdaExpression> _paths = new List<LambdaExpression>();

        internal DependsOnMethod(DependsOn<T> owner, Action<T> method)
        {
            _owner = owner;
            _method = method;
        }

        /// <summary>Adds the next reaction of the same type (a chain of Call(...).OnChanged(...) pairs).</summary>
        public DependsOnMethod<T> Call(Action<T> method)
        {
            return _owner.Call(method);
        }

        public DependsOnMethod<T> OnChanged(Expression<Func<T, object>> propertyPath)
        {
            if (propertyPath == null) throw new ArgumentNullException("propertyPath");
            lock (_paths) _paths.Add(propertyPath);
            return this;
        }

        internal PropertyPathWatcher Watch(T instance)
        {
            PropertyPath path;
            lock (_paths) path = PropertyPath.Of(_paths);
            var weak = new WeakReference<T>(instance);
            return new PropertyPathWatcher(path, instance, () =>
            {
                T target;
                if (weak.TryGetTarget(out target)) _method(target);
            });
        }
    }
}
