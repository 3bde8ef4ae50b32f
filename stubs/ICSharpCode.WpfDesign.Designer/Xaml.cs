// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer.Xaml): the design context of a XAML
// document, its design items, its component service, its paste action and its load settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml;
using ICSharpCode.WpfDesign.Designer.Extensions;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Extensions;

namespace ICSharpCode.WpfDesign.Designer.Xaml
{
    /// <summary>The assemblies whose types a XAML document may name.</summary>
    public class XamlTypeFinder
    {
        readonly List<Assembly> assemblies = new List<Assembly>();

        public void RegisterAssembly(Assembly assembly)
        {
            if (!assemblies.Contains(assembly)) assemblies.Add(assembly);
        }

        /// <summary>
        /// Creates the components of the XAML; its namespaces resolve in the registered assemblies (their
        /// XmlnsDefinitions) besides WPF's own.
        /// </summary>
        internal object Load(string xaml)
        {
            var context = new ParserContext { XamlTypeMapper = new XamlTypeMapper(assemblies.Select(a => a.GetName().Name).ToArray()) };
            return XamlReader.Parse(xaml, context);
        }
    }

    /// <summary>How a XAML document is loaded into the designer.</summary>
    public class XamlLoadSettings
    {
        public XamlLoadSettings()
        {
            DesignerAssemblies = new List<Assembly> { typeof(XamlLoadSettings).Assembly };
            CustomServiceRegisterFunctions = new List<Action<XamlDesignContext>>();
            TypeFinder = new XamlTypeFinder();
        }

        public IList<Assembly> DesignerAssemblies { get; private set; }
        public IList<Action<XamlDesignContext>> CustomServiceRegisterFunctions { get; private set; }
        public XamlTypeFinder TypeFinder { get; set; }
    }

    /// <summary>A design item of a XAML document.</summary>
    public class XamlDesignItem : DesignItem
    {
        internal XamlDesignItem(XamlDesignContext context, object component) : base(context, component) { }
    }

    /// <summary>The design items of a XAML document, by component.</summary>
    public class XamlComponentService : IComponentService
    {
        readonly XamlDesignContext context;
        readonly Dictionary<object, XamlDesignItem> sites = new Dictionary<object, XamlDesignItem>();

        internal XamlComponentService(XamlDesignContext context) { this.context = context; }

        public Dictionary<object, XamlDesignItem> Sites { get { return sites; } }

        public DesignItem GetDesignItem(object component)
        {
            XamlDesignItem item;
            return component != null && sites.TryGetValue(component, out item) ? item : null;
        }

        public DesignItem RegisterComponentForDesigner(object component)
        {
            if (component == null) throw new ArgumentNullException("component");
            var item = (XamlDesignItem)GetDesignItem(component);
            if (item == null)
            {
                sites.Add(component, item = new XamlDesignItem(context, component));
                context.Services.ExtensionManager.ApplyExtensions(item);
            }
            return item;
        }
    }

    /// <summary>Pastes XAML into a container of the document.</summary>
    public class XamlEditAction
    {
        readonly XamlDesignContext context;

        internal XamlEditAction(XamlDesignContext context) { this.context = context; }

        /// <summary>Creates the components of the XAML, adds them to the container's content, and returns their items.</summary>
        public ICollection<DesignItem> Paste(string xaml, DesignItem container)
        {
            var component = context.TypeFinder.Load(xaml);
            var items = new List<DesignItem>();
            var group = context.OpenGroup("Paste", items);
            foreach (var c in component is System.Collections.IEnumerable && !(component is string)
                ? ((System.Collections.IEnumerable)component).Cast<object>() : new[] { component })
            {
                var item = context.AddChild(container, c);
                items.Add(item);
            }
            group.Commit();
            return items;
        }
    }

    /// <summary>Finds the design item of a view: the nearest element up the tree that is a component of the document.</summary>
    sealed class XamlViewService : ViewService
    {
        readonly XamlDesignContext context;

        public XamlViewService(XamlDesignContext context) { this.context = context; }

        public override DesignItem GetModel(System.Windows.DependencyObject view)
        {
            for (var d = view; d != null; d = System.Windows.LogicalTreeHelper.GetParent(d) ?? (d is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(d) : null))
            {
                var item = context.Services.Component.GetDesignItem(d);
                if (item != null) return item;
            }
            return null;
        }
    }

    /// <summary>The design context of one XAML document.</summary>
    public class XamlDesignContext : DesignContext
    {
        public XamlDesignContext(XmlReader xamlReader, XamlLoadSettings loadSettings)
            : this(Load(xamlReader, loadSettings), loadSettings) { }

        static object Load(XmlReader xamlReader, XamlLoadSettings loadSettings)
        {
            if (loadSettings == null) throw new ArgumentNullException("loadSettings");
            xamlReader.MoveToContent();
            return loadSettings.TypeFinder.Load(xamlReader.ReadOuterXml());
        }

        /// <summary>Designs an already loaded root component.</summary>
        public XamlDesignContext(object rootComponent, XamlLoadSettings loadSettings)
        {
            if (loadSettings == null) throw new ArgumentNullException("loadSettings");
            TypeFinder = loadSettings.TypeFinder;
            var manager = new ExtensionManager(this);
            foreach (var a in loadSettings.DesignerAssemblies) manager.RegisterAssembly(a);
            Services.AddService(typeof(ExtensionManager), manager);
            Services.AddService(typeof(IComponentService), new XamlComponentService(this));
            Services.AddService(typeof(UndoService), new UndoService(this));
            Services.AddService(typeof(ViewService), new XamlViewService(this));
            Services.AddService(typeof(IToolService), new ToolService(this));
            XamlEditAction = new XamlEditAction(this);
            foreach (var f in loadSettings.CustomServiceRegisterFunctions) f(this);
            RootItem = Services.Component.RegisterComponentForDesigner(rootComponent);
            foreach (var child in Children(rootComponent)) AddChild(RootItem, child, false);
        }

        public XamlEditAction XamlEditAction { get; private set; }

        /// <summary>The type finder the document was loaded with; pasted XAML resolves through it too.</summary>
        internal XamlTypeFinder TypeFinder { get; private set; }

        static IEnumerable<object> Children(object component)
        {
            var p = component.GetType().GetProperty("Children");
            var list = p == null ? null : p.GetValue(component, null) as System.Collections.IEnumerable;
            return list == null ? new object[0] : list.Cast<object>().ToArray();
        }

        internal DesignItem AddChild(DesignItem container, object component, bool addToComponent = true)
        {
            var item = Services.Component.RegisterComponentForDesigner(component);
            var content = container.ContentProperty;
            var list = content.ValueOnInstance as System.Collections.IList;
            if (addToComponent && list != null) list.Add(component);
            content.CollectionElements.Add(item);
            item.Parent = container;
            item.ParentProperty = content;
            if (addToComponent)
                Record(() => { content.CollectionElements.Remove(item); if (list != null) list.Remove(component); },
                    () => { content.CollectionElements.Add(item); if (list != null) list.Add(component); });
            foreach (var child in Children(component)) AddChild(item, child, false);
            return item;
        }
    }
}
