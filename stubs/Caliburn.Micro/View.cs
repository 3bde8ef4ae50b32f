// Stand-in for Caliburn.Micro's view side (WPF): View attached properties, ViewLocator, ViewModelLocator, ViewModelBinder,
// AssemblySource, ConventionManager and the http://www.caliburnproject.org XAML namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsPrefix("http://www.caliburnproject.org", "cal")]

namespace Caliburn.Micro
{
    using Action = Caliburn.Micro.Actions.Action;

    /// <summary>The assemblies searched for views and view models.</summary>
    public static class AssemblySource
    {
        public static readonly IObservableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }

    public static class View
    {
        private static readonly ContentPropertyAttribute DefaultContentProperty = new ContentPropertyAttribute("Content");

        /// <summary>Marks a window or popup that the window manager made around a view.</summary>
        public static readonly DependencyProperty IsGeneratedProperty =
            DependencyProperty.RegisterAttached("IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

        /// <summary>Set on a content host: the view of this view model is located, bound and shown in it.</summary>
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.RegisterAttached("Context", typeof(object), typeof(View), new PropertyMetadata(null, OnContextChanged));

        public static object GetModel(DependencyObject d) { return d.GetValue(ModelProperty); }
        public static void SetModel(DependencyObject d, object value) { d.SetValue(ModelProperty, value); }
        public static object GetContext(DependencyObject d) { return d.GetValue(ContextProperty); }
        public static void SetContext(DependencyObject d, object value) { d.SetValue(ContextProperty, value); }
        public static bool GetIsGenerated(DependencyObject d) { return (bool)d.GetValue(IsGeneratedProperty); }
        public static void SetIsGenerated(DependencyObject d, bool value) { d.SetValue(IsGeneratedProperty, value); }

        /// <summary>The view inside a generated window, else the view itself.</summary>
        public static object GetFirstNonGeneratedView(object view)
        {
            var dependencyObject = view as DependencyObject;
            if (dependencyObject == null || !GetIsGenerated(dependencyObject))
            {
                return view;
            }
            var contentControl = dependencyObject as ContentControl;
            if (contentControl != null)
            {
                return contentControl.Content;
            }
            var property = FindContentProperty(dependencyObject.GetType());
            return property == null ? view : property.GetValue(dependencyObject, null);
        }

        private static PropertyInfo FindContentProperty(Type type)
        {
            var attribute = type.GetCustomAttributes(typeof(ContentPropertyAttribute), true).OfType<ContentPropertyAttribute>().FirstOrDefault() ?? DefaultContentProperty;
            return type.GetProperty(attribute.Name);
        }

        /// <summary>Runs the handler once the element is loaded: now if it already is.</summary>
        public static bool ExecuteOnLoad(FrameworkElement element, RoutedEventHandler handler)
        {
            if (element.IsLoaded)
            {
                handler(element, new RoutedEventArgs());
                return true;
            }
            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                handler(s, e);
            };
            element.Loaded += loaded;
            return false;
        }

        /// <summary>Runs the handler at the element's next layout pass.</summary>
        public static void ExecuteOnLayoutUpdated(FrameworkElement element, EventHandler handler)
        {
            EventHandler once = null;
            once = (s, e) =>
            {
                element.LayoutUpdated -= once;
                handler(element, e);
            };
            element.LayoutUpdated += once;
        }

        internal static void WhenLoaded(object view, System.Action action)
        {
            var element = view as FrameworkElement;
            if (element != null)
            {
                ExecuteOnLoad(element, (s, e) => action());
            }
        }

        private static readonly DependencyProperty PreviouslyAttachedProperty =
            DependencyProperty.RegisterAttached("PreviouslyAttached", typeof(bool), typeof(View), new PropertyMetadata(false));

        /// <summary>As WhenLoaded, but only the first time for the view: a view attached again does not run it again.</summary>
        internal static void WhenFirstLoaded(object view, System.Action action)
        {
            var element = view as FrameworkElement;
            if (element != null && !(bool)element.GetValue(PreviouslyAttachedProperty))
            {
                element.SetValue(PreviouslyAttachedProperty, true);
                ExecuteOnLoad(element, (s, e) => action());
            }
        }

        /// <summary>What closes the window (or popup) that shows the view; null if none does.</summary>
        internal static System.Action GetCloser(object view, bool? dialogResult)
        {
            var element = view as DependencyObject;
            while (element != null)
            {
                var window = element as Window;
                if (window != null)
                {
                    return () =>
                    {
                        if (dialogResult != null && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                        {
                            window.DialogResult = dialogResult;
                        }
                        else
                        {
                            window.Close();
                        }
                    };
                }
                var popup = element as Popup;
                if (popup != null)
                {
                    return () => popup.IsOpen = false;
                }
                element = LogicalTreeHelper.GetParent(element) ?? (element is System.Windows.Media.Visual || element is System.Windows.Media.Media3D.Visual3D ? System.Windows.Media.VisualTreeHelper.GetParent(element) : null);
            }
            return null;
        }

        private static void OnModelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Show(target, e.NewValue, GetContext(target));
        }

        private static void OnContextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var model = GetModel(target);
            if (model != null && !Equals(e.OldValue, e.NewValue))
            {
                Show(target, model, e.NewValue);
            }
        }

        private static void Show(DependencyObject host, object model, object context)
        {
            if (model == null)
            {
                SetContent(host, null);
                return;
            }
            var view = ViewLocator.LocateForModel(model, host, context);
            ViewModelBinder.Bind(model, view, context);
            SetContent(host, view);
        }

        /// <summary>Takes a view out of the host (window, content control) that showed it before, so that it can be shown again.</summary>
        internal static void DetachFromParent(object view)
        {
            var parent = (view as FrameworkElement)?.Parent;
            if (parent != null)
            {
                SetContent(parent, null);
            }
        }

        private static void SetContent(DependencyObject host, object content)
        {
            if ((content as FrameworkElement)?.Parent != host)
            {
                DetachFromParent(content);
            }
            var contentControl = host as ContentControl;
            if (contentControl != null)
            {
                contentControl.Content = content;
                return;
            }
            var property = FindContentProperty(host.GetType());
            if (property != null && property.CanWrite)
            {
                property.SetValue(host, content, null);
            }
        }
    }

    /// <summary>Finds the view of a view model by name: Foo.ViewModels.BarViewModel -> Foo.Views.BarView (then BarView beside it, Bar).</summary>
    public static class ViewLocator
    {
        public static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            var viewAware = model as IViewAware;
            if (viewAware != null)
            {
                // a cached view is shown again (moved out of where it was shown before); a window is not reused
                var cached = viewAware.GetView(context) as UIElement;
                if (cached != null && !(cached is Window))
                {
                    return cached;
                }
            }
            return LocateForModelType(model.GetType(), displayLocation, context);
        }

        public static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            var viewType = LocateTypeForModelType(modelType, displayLocation, context);
            if (viewType == null)
            {
                return new TextBlock { Text = "Cannot find view for " + modelType + "." };
            }
            return GetOrCreateViewType(viewType);
        }

        /// <summary>The view that the container gives for the type (so views whose constructors take services are made), else a new one;
        /// either way its InitializeComponent is called, for a view whose code-behind has no constructor that calls it (the
        /// generated one loads its XAML once).</summary>
        public static UIElement GetOrCreateViewType(Type viewType)
        {
            UIElement view = null;
            try
            {
                view = IoC.GetAllInstances(viewType).FirstOrDefault() as UIElement;
            }
            catch (InvalidOperationException)
            {
                // no container set up: the view is made directly
            }
            if (view == null)
            {
                if (viewType.GetConstructor(Type.EmptyTypes) == null)
                {
                    return new TextBlock { Text = "Cannot create " + viewType.FullName + "." };
                }
                view = (UIElement)Activator.CreateInstance(viewType);
            }
            InitializeComponent(view);
            return view;
        }

        private static void InitializeComponent(object element)
        {
            var method = element.GetType().GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance);
            if (method != null)
            {
                method.Invoke(element, null);
            }
        }

        public static Type LocateTypeForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            var assemblies = new List<Assembly> { modelType.Assembly };
            assemblies.AddRange(AssemblySource.Instance.Where(a => a != modelType.Assembly));
            foreach (var name in CandidateNames(modelType, context))
            {
                foreach (var assembly in assemblies)
                {
                    var type = assembly.GetType(name, false);
                    if (type != null && typeof(UIElement).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        private static IEnumerable<string> CandidateNames(Type modelType, object context)
        {
            var name = modelType.FullName;
            var tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }
            name = name.Replace('+', '.');
            var bases = new List<string>();
            if (name.EndsWith("ViewModel"))
            {
                var stem = name.Substring(0, name.Length - "ViewModel".Length);
                bases.Add(stem.Replace(".ViewModels.", ".Views.") + "View");
                bases.Add(stem + "View");
                bases.Add(stem.Replace(".ViewModels.", ".Views."));
            }
            else if (name.EndsWith("PresentationModel"))
            {
                bases.Add(name.Substring(0, name.Length - "PresentationModel".Length) + "View");
            }
            else
            {
                bases.Add(name + "View");
            }
            foreach (var candidate in bases.Distinct())
            {
                if (context != null)
                {
                    var stem = candidate.EndsWith("View") ? candidate.Substring(0, candidate.Length - 4) : candidate;
                    yield return stem + "." + context;
                }
                else
                {
                    yield return candidate;
                }
            }
        }
    }

    public static class ViewModelLocator
    {
        /// <summary>The view model bound to the view: its DataContext (or that of the view inside a generated window).</summary>
        public static object LocateForView(object view)
        {
            var element = View.GetFirstNonGeneratedView(view) as FrameworkElement ?? view as FrameworkElement;
            return element == null ? null : element.DataContext;
        }
    }

    public static class ConventionManager
    {
        public static bool HasBinding(FrameworkElement element, DependencyProperty property)
        {
            return BindingOperations.GetBindingBase(element, property) != null;
        }

        /// <summary>
        /// A TabControl bound to a collection of view models (x:Name="Items"): each tab shows its item's view,
        /// its header the item's DisplayName, and the selected tab follows ActiveItem (or Selected/Current+Item).
        /// </summary>
        internal static void ApplyTabControl(TabControl tabControl, Type viewModelType, Type collectionType)
        {
            if (tabControl.ContentTemplate == null && tabControl.ContentTemplateSelector == null && collectionType.IsGenericType)
            {
                var itemType = collectionType.GetGenericArguments().First();
                if (!itemType.IsValueType && !typeof(string).IsAssignableFrom(itemType))
                {
                    var content = new FrameworkElementFactory(typeof(ContentControl));
                    content.SetBinding(View.ModelProperty, new Binding());
                    content.SetValue(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch);
                    content.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
                    content.SetValue(Control.IsTabStopProperty, false);
                    tabControl.ContentTemplate = new DataTemplate { VisualTree = content };
                }
            }
            if (!HasBinding(tabControl, Selector.SelectedItemProperty))
            {
                var singular = Singularize(tabControl.Name);
                var selected = new[] { "Active", "Selected", "Current" }.Select(prefix => viewModelType.GetProperties().FirstOrDefault(p => p.Name == prefix + singular)).FirstOrDefault(p => p != null);
                if (selected != null)
                {
                    tabControl.SetBinding(Selector.SelectedItemProperty, new Binding(selected.Name) { Mode = selected.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay });
                }
            }
            if (string.IsNullOrEmpty(tabControl.DisplayMemberPath) && tabControl.ItemTemplate == null && tabControl.ItemTemplateSelector == null
                && typeof(IHaveDisplayName).IsAssignableFrom(viewModelType))
            {
                var header = new FrameworkElementFactory(typeof(TextBlock));
                header.SetBinding(TextBlock.TextProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
                tabControl.ItemTemplate = new DataTemplate { VisualTree = header };
            }
        }

        private static string Singularize(string name)
        {
            if (name.EndsWith("ies"))
            {
                return name.Substring(0, name.Length - 3) + "y";
            }
            return name.EndsWith("s") ? name.Substring(0, name.Length - 1) : name;
        }
    }

    /// <summary>
    /// Joins a view to its view model: DataContext, action target, the name conventions (names match ignoring case: an
    /// element named like a method calls it on its usual event, guarded by Can+name; an element named like a property,
    /// or like Model_Property for Model.Property, binds it, a text box at each keystroke) and the view-aware notice.
    /// </summary>
    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var element = View.GetFirstNonGeneratedView(view) as FrameworkElement;
            if (element == null)
            {
                return;
            }
            Action.SetTarget(element, viewModel);
            ApplyConventions(viewModel, element);
            if (!ReferenceEquals(element.DataContext, viewModel))
            {
                element.DataContext = viewModel;
            }
            if (view != element && view is FrameworkElement outer)
            {
                outer.DataContext = viewModel;
            }
            var viewAware = viewModel as IViewAware;
            if (viewAware != null)
            {
                viewAware.AttachView(view, context);
            }
        }

        private static void ApplyConventions(object viewModel, FrameworkElement view)
        {
            if (viewModel == null)
            {
                return;
            }
            var type = viewModel.GetType();
            foreach (var named in NamedElements(view))
            {
                var name = named.Name;
                var method = type.GetMethods().FirstOrDefault(m => m.Name == name && !m.IsSpecialName)
                    ?? type.GetMethods().FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName);
                if (method != null)
                {
                    if (Message.GetAttach(named) == null && System.Windows.Interactivity.Interaction.GetTriggers(named).Count == 0)
                    {
                        Message.SetAttach(named, ActionText(method));
                    }
                    continue;
                }
                // Model_UserName binds Model.UserName
                var parts = name.Trim('_').Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                var path = new List<string>();
                PropertyInfo property = null;
                var owner = type;
                foreach (var part in parts)
                {
                    property = FindProperty(owner, part);
                    if (property == null)
                    {
                        break;
                    }
                    path.Add(property.Name);
                    owner = property.PropertyType;
                }
                if (property == null)
                {
                    continue;
                }
                var target = DefaultProperty(named, property.PropertyType);
                if (target != null && !ConventionManager.HasBinding(named, target))
                {
                    var mode = property.CanWrite && target != ItemsControl.ItemsSourceProperty ? BindingMode.TwoWay : BindingMode.OneWay;
                    var binding = new Binding(string.Join(".", path)) { Mode = mode };
                    if (named is TextBox)
                    {
                        binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    }
                    named.SetBinding(target, binding);
                    if (named is TabControl tabs)
                    {
                        ConventionManager.ApplyTabControl(tabs, type, property.PropertyType);
                    }
                }
            }
        }

        /// <summary>The property of that name, else the one whose name differs only in case.</summary>
        private static PropertyInfo FindProperty(Type type, string name)
        {
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).ToList();
            return properties.FirstOrDefault(p => p.Name == name)
                ?? properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>"Method" or "Method(a,b)": each parameter takes the element named like it, or the special value of that name.</summary>
        private static string ActionText(MethodInfo method)
        {
            var parameters = method.GetParameters();
            if (parameters.Length == 0)
            {
                return method.Name;
            }
            var names = parameters.Select(p => ParameterExpression.IsSpecial("$" + p.Name) ? "$" + p.Name.ToLowerInvariant() : p.Name);
            return method.Name + "(" + string.Join(",", names) + ")";
        }

        private static DependencyProperty DefaultProperty(FrameworkElement element, Type propertyType)
        {
            if (element is TextBox) return TextBox.TextProperty;
            if (element is TextBlock) return TextBlock.TextProperty;
            if (element is ToggleButton) return ToggleButton.IsCheckedProperty;
            if (element is RangeBase) return RangeBase.ValueProperty;
            if (element is PasswordBox) return null;
            if (element is ItemsControl) return ItemsControl.ItemsSourceProperty;
            if (element is ContentControl)
            {
                var simple = propertyType.IsPrimitive || propertyType == typeof(string) || propertyType.IsEnum || propertyType == typeof(decimal);
                return simple ? ContentControl.ContentProperty : View.ModelProperty;
            }
            // Caliburn's convention for any other element: the member becomes its DataContext.
            return FrameworkElement.DataContextProperty;
        }

        private static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root)
        {
            var seen = new HashSet<string>();
            var stack = new Stack<object>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                var element = current as FrameworkElement;
                if (element != null && element != root)
                {
                    if (!string.IsNullOrEmpty(element.Name) && seen.Add(element.Name))
                    {
                        yield return element;
                    }
                    if (element.DataContext != root.DataContext && element.ReadLocalValue(FrameworkElement.DataContextProperty) != DependencyProperty.UnsetValue)
                    {
                        continue; // another view model's part of the tree
                    }
                }
                var dependencyObject = current as DependencyObject;
                if (dependencyObject == null || (element != root && element is UserControl))
                {
                    continue;
                }
                foreach (var child in LogicalTreeHelper.GetChildren(dependencyObject))
                {
                    stack.Push(child);
                }
            }
        }
    }
}
