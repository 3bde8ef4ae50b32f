// Stand-in for the IDE host's WPF design surface (ICSharpCode.WpfDesign.Extensions): the extensions that the
// add-in attaches to design items ([ExtensionFor]), the servers that decide where they apply, and the manager
// that creates them for the items of a design context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ICSharpCode.WpfDesign.Extensions
{
    /// <summary>Names the component type an extension is for, and the extension it replaces.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ExtensionForAttribute : Attribute
    {
        public ExtensionForAttribute(Type designedItemType) { DesignedItemType = designedItemType; }
        public Type DesignedItemType { get; private set; }
        public Type OverrideExtension { get; set; }
    }

    /// <summary>Names the server that decides which items an extension applies to.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExtensionServerAttribute : Attribute
    {
        public ExtensionServerAttribute(Type extensionServerType) { ExtensionServerType = extensionServerType; }
        public Type ExtensionServerType { get; private set; }
    }

    /// <summary>Base of all extensions.</summary>
    public abstract class Extension
    {
    }

    /// <summary>An extension of one design item: OnInitialized when applied, OnRemove when removed.</summary>
    [ExtensionServer(typeof(DefaultExtensionServer))]
    public class DefaultExtension : Extension
    {
        DesignItem extendedItem;

        public DesignItem ExtendedItem
        {
            get
            {
                if (extendedItem == null) throw new InvalidOperationException("The extension is not initialized.");
                return extendedItem;
            }
        }

        public DesignContext Context { get { return ExtendedItem.Context; } }
        public ServiceContainer Services { get { return ExtendedItem.Services; } }

        internal void InitializeDefaultExtension(DesignItem item)
        {
            extendedItem = item;
            Attach();
            OnInitialized();
        }

        protected virtual void OnInitialized() { }
        protected virtual void OnRemove() { }

        internal void CallOnRemove()
        {
            OnRemove();
            Detach();
        }

        /// <summary>Runs once the item is set, before OnInitialized (an adorner provider shows its panels here).</summary>
        internal virtual void Attach() { }

        /// <summary>Runs after OnRemove (an adorner provider hides its panels here).</summary>
        internal virtual void Detach() { }
    }

    /// <summary>An extension that registers a behavior of its item.</summary>
    public abstract class BehaviorExtension : DefaultExtension
    {
    }

    /// <summary>Fills in the defaults of a newly created component.</summary>
    public abstract class DefaultInitializer : Extension
    {
        public abstract void InitializeDefaults(DesignItem item);
    }

    /// <summary>Creates the instances of a component type for the designer.</summary>
    public class CustomInstanceFactory : Extension
    {
        public virtual object CreateInstance(Type type, params object[] arguments)
        {
            return Activator.CreateInstance(type, arguments);
        }
    }

    /// <summary>Decides which items the extensions it serves apply to.</summary>
    public abstract class ExtensionServer
    {
        public DesignContext Context { get; internal set; }
        public ServiceContainer Services { get { return Context.Services; } }

        internal ExtensionManager Manager;

        protected virtual void OnInitialized() { }
        internal void Initialize() { OnInitialized(); }

        public abstract bool ShouldApplyExtensions(DesignItem extendedItem);

        /// <summary>Removes the extensions of this server from the items and applies them again where they apply now.</summary>
        protected void ReapplyExtensions(ICollection<DesignItem> items)
        {
            foreach (var item in items)
                if (item != null) Manager.ReapplyExtensions(item, this);
        }
    }

    /// <summary>Applies its extensions to every item.</summary>
    public class DefaultExtensionServer : ExtensionServer
    {
        public override bool ShouldApplyExtensions(DesignItem extendedItem) { return true; }
    }

    /// <summary>Applies its extensions to the primary selection, and moves them when it changes.</summary>
    public class PrimarySelectionExtensionServer : DefaultExtensionServer
    {
        DesignItem primary;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Services.Selection.PrimarySelectionChanged += (s, e) =>
            {
                var old = primary;
                primary = Services.Selection.PrimarySelection;
                ReapplyExtensions(new[] { old, primary });
            };
        }

        public override bool ShouldApplyExtensions(DesignItem extendedItem)
        {
            return Services.Selection.PrimarySelection == extendedItem;
        }
    }

    /// <summary>Applies its extensions to the selected items, and follows the selection.</summary>
    sealed class SelectedItemsExtensionServer : DefaultExtensionServer
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Services.Selection.SelectionChanged += (s, e) => ReapplyExtensions(e.Items);
        }

        public override bool ShouldApplyExtensions(DesignItem extendedItem)
        {
            return Services.Selection.IsComponentSelected(extendedItem);
        }
    }

    /// <summary>Creates the extensions of the registered designer assemblies for the items of a design context.</summary>
    public sealed class ExtensionManager
    {
        readonly DesignContext context;
        readonly List<Type> extensionTypes = new List<Type>();
        readonly HashSet<Assembly> registered = new HashSet<Assembly>();
        readonly Dictionary<Type, ExtensionServer> servers = new Dictionary<Type, ExtensionServer>();
        readonly Dictionary<DesignItem, List<KeyValuePair<ExtensionServer, DefaultExtension>>> applied =
            new Dictionary<DesignItem, List<KeyValuePair<ExtensionServer, DefaultExtension>>>();

        internal ExtensionManager(DesignContext context) { this.context = context; }

        internal void RegisterAssembly(Assembly assembly)
        {
            // an assembly named twice (by a view content and its base) gives each extension once
            if (!registered.Add(assembly)) return;
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            extensionTypes.AddRange(types.Where(t => !t.IsAbstract && typeof(Extension).IsAssignableFrom(t)
                && t.GetCustomAttributes(typeof(ExtensionForAttribute), false).Length > 0));
        }

        /// <summary>The extension types for a component type, less those another one overrides.</summary>
        IEnumerable<Type> TypesFor(Type componentType, Type kind)
        {
            var matching = extensionTypes.Where(t => kind.IsAssignableFrom(t) && t.GetCustomAttributes(typeof(ExtensionForAttribute), false)
                .Cast<ExtensionForAttribute>().Any(a => a.DesignedItemType.IsAssignableFrom(componentType))).ToList();
            var overridden = matching.SelectMany(t => t.GetCustomAttributes(typeof(ExtensionForAttribute), false)
                .Cast<ExtensionForAttribute>().Where(a => a.OverrideExtension != null).Select(a => a.OverrideExtension)).ToList();
            return matching.Where(t => !overridden.Contains(t));
        }

        ExtensionServer ServerOf(Type extensionType)
        {
            var attr = (ExtensionServerAttribute)extensionType.GetCustomAttributes(typeof(ExtensionServerAttribute), true).FirstOrDefault();
            var serverType = attr != null ? attr.ExtensionServerType : typeof(DefaultExtensionServer);
            ExtensionServer server;
            if (!servers.TryGetValue(serverType, out server))
            {
                server = (ExtensionServer)Activator.CreateInstance(serverType, true);
                server.Context = context;
                server.Manager = this;
                servers.Add(serverType, server);
                server.Initialize();
            }
            return server;
        }

        /// <summary>Applies the item's extensions whose servers say they apply.</summary>
        internal void ApplyExtensions(DesignItem item)
        {
            if (item.Component == null) return;
            foreach (var t in TypesFor(item.ComponentType, typeof(DefaultExtension))) Apply(item, t, ServerOf(t));
        }

        void Apply(DesignItem item, Type type, ExtensionServer server)
        {
            if (!server.ShouldApplyExtensions(item)) return;
            var e = (DefaultExtension)Activator.CreateInstance(type, true);
            List<KeyValuePair<ExtensionServer, DefaultExtension>> list;
            if (!applied.TryGetValue(item, out list)) applied.Add(item, list = new List<KeyValuePair<ExtensionServer, DefaultExtension>>());
            list.Add(new KeyValuePair<ExtensionServer, DefaultExtension>(server, e));
            item.AddExtension(e);
            e.InitializeDefaultExtension(item);
        }

        internal void ReapplyExtensions(DesignItem item, ExtensionServer server)
        {
            List<KeyValuePair<ExtensionServer, DefaultExtension>> list;
            if (applied.TryGetValue(item, out list))
                foreach (var pair in list.Where(p => p.Key == server).ToList())
                {
                    list.Remove(pair);
                    item.RemoveExtension(pair.Value);
                    pair.Value.CallOnRemove();
                }
            if (item.Component == null) return;
            foreach (var t in TypesFor(item.ComponentType, typeof(DefaultExtension)))
                if (ServerOf(t) == server) Apply(item, t, server);
        }

        /// <summary>Runs the default initializers of the item's component type.</summary>
        public void ApplyDefaultInitializers(DesignItem item)
        {
            if (item.Component == null) return;
            foreach (var t in TypesFor(item.ComponentType, typeof(DefaultInitializer)))
                ((DefaultInitializer)Activator.CreateInstance(t, true)).InitializeDefaults(item);
        }

        /// <summary>Creates an instance of the type through its custom instance factory, where one is registered.</summary>
        public object CreateInstanceWithCustomInstanceFactory(Type instanceType, object[] arguments)
        {
            var factoryType = TypesFor(instanceType, typeof(CustomInstanceFactory)).FirstOrDefault();
            var factory = factoryType != null ? (CustomInstanceFactory)Activator.CreateInstance(factoryType, true) : new CustomInstanceFactory();
            return factory.CreateInstance(instanceType, arguments ?? new object[0]);
        }
    }
}
