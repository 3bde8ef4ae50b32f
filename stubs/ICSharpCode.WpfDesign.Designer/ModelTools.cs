// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): helpers on design items, the tool
// that creates a component, and the handler of exceptions in drag and drop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign.Extensions;

namespace ICSharpCode.WpfDesign.Designer
{
    public static class ModelTools
    {
        /// <summary>Removes the items from their containers in one change group, and from the selection.</summary>
        public static void DeleteComponents(ICollection<DesignItem> deleteItems)
        {
            var items = deleteItems.Where(i => i != null && i.Parent != null).ToArray();
            if (items.Length == 0) return;
            var context = items[0].Context;
            var group = context.OpenGroup("Delete", items);
            foreach (var item in items)
            {
                var property = item.ParentProperty;
                var parent = item.Parent;
                var list = property.ValueOnInstance as System.Collections.IList;
                int index = property.CollectionElements.IndexOf(item);
                property.CollectionElements.Remove(item);
                if (list != null) list.Remove(item.Component);
                item.Parent = null;
                context.Record(() =>
                {
                    property.CollectionElements.Insert(Math.Min(index, property.CollectionElements.Count), item);
                    if (list != null) list.Add(item.Component);
                    item.Parent = parent;
                }, () =>
                {
                    property.CollectionElements.Remove(item);
                    if (list != null) list.Remove(item.Component);
                    item.Parent = null;
                });
            }
            var selection = context.Services.Selection;
            selection.SetSelectedComponents(items, SelectionTypes.Remove);
            group.Commit();
        }

        /// <summary>Whether the item can be selected: a component that is not hidden.</summary>
        public static bool CanSelectComponent(DesignItem item)
        {
            var view = item.View;
            return item.Component != null && (view == null || view.Visibility == Visibility.Visible);
        }

        /// <summary>The size a new component gets: its own Width and Height where set, else 100 by 100.</summary>
        public static Size GetDefaultSize(DesignItem item)
        {
            var e = item.View as FrameworkElement;
            double w = e != null && !double.IsNaN(e.Width) ? e.Width : 100;
            double h = e != null && !double.IsNaN(e.Height) ? e.Height : 100;
            return new Size(w, h);
        }
    }

    /// <summary>Hands exceptions thrown in drag and drop on the design panel to whoever handles them.</summary>
    public static class DragDropExceptionHandler
    {
        public static event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        public static void RaiseUnhandledException(Exception exception)
        {
            if (exception == null) throw new ArgumentNullException("exception");
            var h = UnhandledException;
            // with no handler the error is traced, as the drag and drop that caught it goes on
            if (h == null) System.Diagnostics.Trace.TraceError("Drag and drop failed: " + exception);
            else h(null, new UnhandledExceptionEventArgs(exception, false));
        }
    }
}

namespace ICSharpCode.WpfDesign.Designer.Services
{
    /// <summary>A tool that creates a component of the type its class is made for (the tool's generic argument).</summary>
    public abstract class CreateComponentTool : ITool
    {
        protected CreateComponentTool() { }

        public string GroupName { get; set; }

        /// <summary>The component type: the first generic argument along the tool's class chain.</summary>
        Type ComponentType
        {
            get
            {
                for (var t = GetType(); t != null; t = t.BaseType)
                    if (t.IsGenericType) return t.GetGenericArguments()[0];
                return null;
            }
        }

        public virtual System.Windows.Input.Cursor Cursor { get { return System.Windows.Input.Cursors.Cross; } }

        public virtual void Activate(ObraFenPanel designPanel)
        {
            designPanel.MouseLeftButtonDown += OnMouseLeftButtonDown;
        }

        public virtual void Deactivate(ObraFenPanel designPanel)
        {
            designPanel.MouseLeftButtonDown -= OnMouseLeftButtonDown;
        }

        /// <summary>
        /// A click on the panel creates the component at the mouse, in its default size, in the container hit (or
        /// the nearest one up that takes it), selects it, and goes back to the pointer tool.
        /// </summary>
        void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var panel = (ObraFenPanel)sender;
            var context = panel.Context;
            var container = panel.HitTest(e.GetPosition(panel), false, true).ModelHit;
            while (container != null && container.GetBehavior<IPlacementBehavior>() == null) container = container.Parent;
            if (container == null) return;
            e.Handled = true;
            var item = CreateItem(context);
            var bounds = new Rect(e.GetPosition(container.View), ModelTools.GetDefaultSize(item));
            var op = PlacementOperation.TryStartInsertNewComponents(container, new[] { item }, new[] { bounds }, PlacementType.AddItem);
            if (op != null)
            {
                context.Services.Selection.SetSelectedComponents(new[] { item });
                op.Commit();
            }
            context.Services.Tool.CurrentTool = context.Services.Tool.PointerTool;
        }

        /// <summary>Creates the component and registers its design item.</summary>
        protected virtual DesignItem CreateItem(DesignContext context)
        {
            var manager = context.Services.ExtensionManager;
            var component = manager != null ? manager.CreateInstanceWithCustomInstanceFactory(ComponentType, null) : Activator.CreateInstance(ComponentType);
            var item = context.Services.Component.RegisterComponentForDesigner(component);
            if (manager != null) manager.ApplyDefaultInitializers(item);
            return item;
        }
    }
}
