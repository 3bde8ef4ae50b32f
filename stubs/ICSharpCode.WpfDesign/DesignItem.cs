// Stand-in for the IDE host's WPF design surface (ICSharpCode.WpfDesign): the design item of one component,
// its properties and the change group that undoes them. Values the add-in sets are kept and read back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign.Extensions;

[assembly: InternalsVisibleTo("ICSharpCode.WpfDesign.Designer")]

namespace ICSharpCode.WpfDesign
{
    /// <summary>One component on the design surface.</summary>
    public class DesignItem : INotifyPropertyChanged
    {
        readonly object component;
        readonly Dictionary<Type, object> behaviors = new Dictionary<Type, object>();
        readonly List<Extension> extensions = new List<Extension>();
        string contentPropertyName;

        protected DesignItem(DesignContext context, object component)
        {
            Context = context;
            this.component = component;
            Properties = new DesignItemPropertyCollection(this);
        }

        public object Component { get { return component; } }
        public Type ComponentType { get { return component == null ? null : component.GetType(); } }
        public UIElement View { get { return component as UIElement; } }
        public DesignContext Context { get; private set; }
        public ServiceContainer Services { get { return Context.Services; } }
        public DesignItem Parent { get; internal set; }
        internal DesignItemProperty ParentProperty { get; set; }
        public DesignItemPropertyCollection Properties { get; private set; }

        /// <summary>The property that holds the children: the component's [ContentProperty], else "Children".</summary>
        public string ContentPropertyName
        {
            get
            {
                if (contentPropertyName == null && component != null)
                {
                    foreach (var a in component.GetType().GetCustomAttributes(true))
                    {
                        var p = a.GetType().GetProperty("Name");
                        if (a.GetType().Name == "ContentPropertyAttribute" && p != null) contentPropertyName = p.GetValue(a, null) as string;
                    }
                    if (contentPropertyName == null) contentPropertyName = "Children";
                }
                return contentPropertyName;
            }
        }

        public DesignItemProperty ContentProperty { get { return Properties[ContentPropertyName]; } }

        public IEnumerable<Extension> Extensions { get { return extensions; } }

        internal void AddExtension(Extension e) { extensions.Add(e); }
        internal void RemoveExtension(Extension e) { extensions.Remove(e); }

        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string name)
        {
            var h = PropertyChanged;
            if (h != null) h(this, new PropertyChangedEventArgs(name));
        }

        public void AddBehavior(Type behaviorInterface, object behaviorImplementation)
        {
            behaviors[behaviorInterface] = behaviorImplementation;
        }

        public T GetBehavior<T>() where T : class
        {
            object b;
            return behaviors.TryGetValue(typeof(T), out b) ? (T)b : null;
        }

        /// <summary>Opens a change group on this item; what is set until Commit is undone by Abort.</summary>
        public ChangeGroup OpenGroup(string changeGroupTitle)
        {
            return Context.OpenGroup(changeGroupTitle, new[] { this });
        }

        public override string ToString()
        {
            return "DesignItem " + (component == null ? "null" : component.ToString());
        }
    }

    /// <summary>One property of a design item: sets and reads the component's value.</summary>
    public class DesignItemProperty
    {
        readonly ChildCollection collectionElements;
        object value;

        internal DesignItemProperty(DesignItem owner, string name, DependencyProperty dependencyProperty)
        {
            DesignItem = owner;
            Name = name;
            DependencyProperty = dependencyProperty;
            collectionElements = new ChildCollection(this);
        }

        internal DesignItem DesignItem { get; private set; }
        internal string Name { get; private set; }
        internal DependencyProperty DependencyProperty { get; private set; }

        /// <summary>The name a change is announced under: the dependency property's own name (Left for Canvas.Left).</summary>
        string ChangedName { get { return DependencyProperty != null ? DependencyProperty.Name : Name; } }

        /// <summary>The child items, whose changes are announced as a change of this property.</summary>
        sealed class ChildCollection : System.Collections.ObjectModel.Collection<DesignItem>
        {
            readonly DesignItemProperty property;
            public ChildCollection(DesignItemProperty property) { this.property = property; }
            void Changed() { property.DesignItem.OnPropertyChanged(property.ChangedName); }
            protected override void InsertItem(int index, DesignItem item) { base.InsertItem(index, item); Changed(); }
            protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
            protected override void SetItem(int index, DesignItem item) { base.SetItem(index, item); Changed(); }
            protected override void ClearItems() { base.ClearItems(); Changed(); }
        }

        PropertyInfo ClrProperty
        {
            get { var c = DesignItem.Component; return c == null ? null : c.GetType().GetProperty(Name); }
        }

        Type ReturnType
        {
            get
            {
                if (DependencyProperty != null) return DependencyProperty.PropertyType;
                var p = ClrProperty;
                return p != null ? p.PropertyType : typeof(object);
            }
        }

        /// <summary>The value on the component (or the one kept here where the component has no such property).</summary>
        public object ValueOnInstance
        {
            get
            {
                var c = DesignItem.Component;
                var d = c as DependencyObject;
                if (DependencyProperty != null && d != null) return d.GetValue(DependencyProperty);
                var p = ClrProperty;
                if (p != null && p.CanRead && p.GetIndexParameters().Length == 0) return p.GetValue(c, null);
                var item = value as DesignItem;
                return item != null ? item.Component : value;
            }
        }

        /// <summary>The design item of the value, where the value is a component.</summary>
        public DesignItem Value { get { return value as DesignItem; } }

        public IList<DesignItem> CollectionElements { get { return collectionElements; } }

        /// <summary>Whether the property holds a collection (its children).</summary>
        public bool IsCollection
        {
            get
            {
                var t = ReturnType;
                return collectionElements.Count > 0 || (t != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(t));
            }
        }

        public void SetValue(object newValue)
        {
            var undo = Snapshot();
            Apply(newValue);
            DesignItem.Context.Record(undo, () => Apply(newValue));
        }

        /// <summary>Clears the value the designer set on the component (and the one kept here).</summary>
        public void Reset()
        {
            var undo = Snapshot();
            var d = DesignItem.Component as DependencyObject;
            if (DependencyProperty != null && d != null) d.ClearValue(DependencyProperty);
            value = null;
            DesignItem.OnPropertyChanged(ChangedName);
            DesignItem.Context.Record(undo, Reset);
        }

        /// <summary>An action that puts back the value as it is now.</summary>
        Action Snapshot()
        {
            var oldValue = value;
            var c = DesignItem.Component;
            var d = c as DependencyObject;
            var p = ClrProperty;
            bool isDependency = DependencyProperty != null && d != null;
            bool isClr = !isDependency && p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0;
            object old = isDependency ? d.ReadLocalValue(DependencyProperty) : isClr ? p.GetValue(c, null) : null;
            return () =>
            {
                if (isDependency && old == DependencyProperty.UnsetValue) d.ClearValue(DependencyProperty);
                else if (isDependency && !(old is Expression)) d.SetValue(DependencyProperty, old);
                else if (isClr) p.SetValue(c, old, null);
                value = oldValue;
                DesignItem.OnPropertyChanged(ChangedName);
            };
        }

        void Apply(object newValue)
        {
            var item = newValue as DesignItem;
            var instance = item != null ? item.Component : newValue;
            var c = DesignItem.Component;
            var d = c as DependencyObject;
            var p = ClrProperty;
            if (DependencyProperty != null && d != null) d.SetValue(DependencyProperty, instance);
            else if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(c, instance, null);
            value = item != null ? (object)item : instance;
            if (item != null) { item.Parent = DesignItem; item.ParentProperty = this; }
            DesignItem.OnPropertyChanged(ChangedName);
        }
    }

    /// <summary>The properties of a design item, by name or dependency property.</summary>
    public class DesignItemPropertyCollection : IEnumerable<DesignItemProperty>
    {
        readonly DesignItem owner;
        readonly Dictionary<string, DesignItemProperty> properties = new Dictionary<string, DesignItemProperty>();

        internal DesignItemPropertyCollection(DesignItem owner) { this.owner = owner; }

        public DesignItemProperty this[string name] { get { return Get(name, null); } }

        public DesignItemProperty this[DependencyProperty dependencyProperty] { get { return GetProperty(dependencyProperty); } }

        public DesignItemProperty GetProperty(string name) { return this[name]; }

        public DesignItemProperty GetProperty(DependencyProperty dependencyProperty)
        {
            return Get(dependencyProperty.Name, dependencyProperty);
        }

        public DesignItemProperty GetAttachedProperty(DependencyProperty dependencyProperty)
        {
            return Get(dependencyProperty.OwnerType.FullName + "." + dependencyProperty.Name, dependencyProperty);
        }

        DesignItemProperty Get(string name, DependencyProperty dp)
        {
            DesignItemProperty p;
            if (!properties.TryGetValue(name, out p)) properties.Add(name, p = new DesignItemProperty(owner, name, dp));
            return p;
        }

        public IEnumerator<DesignItemProperty> GetEnumerator() { return properties.Values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A group of changes: Commit keeps them (and hands them to the undo stack), Abort undoes them.</summary>
    public class ChangeGroup : IDisposable
    {
        readonly DesignContext context;
        internal readonly List<KeyValuePair<Action, Action>> Changes = new List<KeyValuePair<Action, Action>>();
        internal readonly ChangeGroup Outer;
        bool closed;

        internal ChangeGroup(DesignContext context, string title, ICollection<DesignItem> affectedItems, ChangeGroup outer)
        {
            this.context = context;
            Title = title;
            AffectedItems = affectedItems;
            Outer = outer;
        }

        internal string Title { get; private set; }
        internal ICollection<DesignItem> AffectedItems { get; private set; }

        public void Commit()
        {
            if (closed) return;
            closed = true;
            context.Close(this, true);
        }

        public void Abort()
        {
            if (closed) return;
            closed = true;
            Undo();
            context.Close(this, false);
        }

        internal void Undo() { context.Replay(() => { for (int i = Changes.Count - 1; i >= 0; i--) Changes[i].Key(); }); }
        internal void Redo() { context.Replay(() => { foreach (var c in Changes) c.Value(); }); }

        /// <summary>A group not committed when disposed is aborted.</summary>
        public void Dispose() { Abort(); }
    }
}
