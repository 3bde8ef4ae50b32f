// Stand-in for Caliburn.Micro's actions (WPF): Message.Attach, Action.Target/TargetWithoutContext, ActionMessage, Parameter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro.Actions")]

namespace Caliburn.Micro.Actions
{
    /// <summary>
    /// Where actions of an element and its children are sent. XAML names it as cal:Action; in C# it stands
    /// apart from Caliburn.Micro so that files importing both that namespace and System keep System.Action.
    /// </summary>
    public static class Action
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.RegisterAttached("Target", typeof(object), typeof(Action), new PropertyMetadata(null, OnTargetChanged));

        public static readonly DependencyProperty TargetWithoutContextProperty =
            DependencyProperty.RegisterAttached("TargetWithoutContext", typeof(object), typeof(Action), new PropertyMetadata(null));

        public static object GetTarget(DependencyObject d) { return d.GetValue(TargetProperty); }
        public static void SetTarget(DependencyObject d, object value) { d.SetValue(TargetProperty, value); }
        public static object GetTargetWithoutContext(DependencyObject d) { return d.GetValue(TargetWithoutContextProperty); }
        public static void SetTargetWithoutContext(DependencyObject d, object value) { d.SetValue(TargetWithoutContextProperty, value); }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element != null && e.NewValue != null && element.DataContext == null)
            {
                element.DataContext = e.NewValue;
            }
        }

        /// <summary>The nearest target set on the element or its ancestors, else its DataContext.</summary>
        internal static object FindTarget(DependencyObject source)
        {
            var current = source;
            while (current != null)
            {
                var value = current.ReadLocalValue(TargetWithoutContextProperty);
                if (value != DependencyProperty.UnsetValue && value != null)
                {
                    return GetTargetWithoutContext(current);
                }
                value = current.ReadLocalValue(TargetProperty);
                if (value != DependencyProperty.UnsetValue && value != null)
                {
                    return GetTarget(current);
                }
                current = LogicalTreeHelper.GetParent(current) ?? (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null);
            }
            return (source as FrameworkElement)?.DataContext;
        }
    }

}

namespace Caliburn.Micro
{
    using Action = Caliburn.Micro.Actions.Action;

    public static class Message
    {
        /// <summary>"Method(args)" on the element's default event, or "[Event E] = [Action Method(args)]", several joined by ';'.</summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject d) { return (string)d.GetValue(AttachProperty); }
        public static void SetAttach(DependencyObject d, string value) { d.SetValue(AttachProperty, value); }

        private static readonly DependencyProperty AttachedTriggersProperty =
            DependencyProperty.RegisterAttached("AttachedTriggers", typeof(List<System.Windows.Interactivity.TriggerBase>), typeof(Message), new PropertyMetadata(null));

        private static readonly Regex Long = new Regex(@"^\s*\[\s*Event\s+(?<event>\w+)\s*\]\s*=\s*\[\s*Action\s+(?<action>.+?)\s*\]\s*$");

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var triggers = Interaction.GetTriggers(d);
            var old = d.GetValue(AttachedTriggersProperty) as List<System.Windows.Interactivity.TriggerBase>;
            if (old != null)
            {
                foreach (var trigger in old)
                {
                    triggers.Remove(trigger);
                }
            }
            var added = new List<System.Windows.Interactivity.TriggerBase>();
            foreach (var part in SplitTop((string)e.NewValue ?? string.Empty, ';'))
            {
                if (part.Trim().Length == 0)
                {
                    continue;
                }
                string eventName, action;
                var match = Long.Match(part);
                if (match.Success)
                {
                    eventName = match.Groups["event"].Value;
                    action = match.Groups["action"].Value;
                }
                else
                {
                    eventName = DefaultEvent(d);
                    action = part.Trim();
                }
                var trigger = new System.Windows.Interactivity.EventTrigger(eventName);
                trigger.Actions.Add(ParseAction(action));
                added.Add(trigger);
                triggers.Add(trigger);
            }
            d.SetValue(AttachedTriggersProperty, added);
        }

        /// <summary>The event an action without [Event ...] fires on: the element kind's usual event, else Loaded.</summary>
        private static string DefaultEvent(DependencyObject d)
        {
            if (d is ButtonBase || d is MenuItem) return "Click";
            if (d is TextBox) return "TextChanged";
            if (d is PasswordBox) return "PasswordChanged";
            if (d is TreeView) return "SelectedItemChanged";
            if (d is Selector) return "SelectionChanged";
            if (d is RangeBase) return "ValueChanged";
            if (d is DatePicker) return "SelectedDateChanged";
            if (d is Expander) return "Expanded";
            return "Loaded";
        }

        private static ActionMessage ParseAction(string text)
        {
            var open = text.IndexOf('(');
            var message = new ActionMessage { MethodName = (open < 0 ? text : text.Substring(0, open)).Trim() };
            if (open >= 0)
            {
                var close = text.LastIndexOf(')');
                var inner = text.Substring(open + 1, (close < 0 ? text.Length : close) - open - 1);
                foreach (var argument in SplitTop(inner, ','))
                {
                    if (argument.Trim().Length > 0)
                    {
                        message.Parameters.Add(new Parameter { Value = new ParameterExpression(argument.Trim()) });
                    }
                }
            }
            return message;
        }

        internal static IEnumerable<string> SplitTop(string text, char separator)
        {
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == separator && depth == 0)
                {
                    yield return text.Substring(start, i - start);
                    start = i + 1;
                }
            }
            yield return text.Substring(start);
        }
    }

    /// <summary>An argument written in Message.Attach: $eventArgs, $source, $this, $dataContext, element.Path or a literal.</summary>
    internal sealed class ParameterExpression
    {
        public ParameterExpression(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        private static readonly string[] BuiltIn = { "$eventargs", "$source", "$this", "$view", "$datacontext" };

        /// <summary>Whether the name ("$source", or one that MessageBinder.SpecialValues holds) is a special value.</summary>
        internal static bool IsSpecial(string name)
        {
            return BuiltIn.Contains(name.ToLowerInvariant()) || MessageBinder.SpecialValues.ContainsKey(name);
        }

        /// <summary>A quoted text or a number is taken as written.</summary>
        internal bool IsLiteral
        {
            get { return Text.Length > 0 && (Text[0] == '\'' || Text[0] == '"' || char.IsDigit(Text[0]) || (Text[0] == '-' && Text.Length > 1 && char.IsDigit(Text[1]))); }
        }

        /// <summary>
        /// An argument naming an element ("dg.SelectedItem", "treeView") follows it: the parameter is bound to that
        /// element's property (by default the one the element is for: SelectedItem, Text, IsChecked, Value, ...), so a
        /// guard is checked again when it changes. A name that finds no element gives null.
        /// </summary>
        internal void BindTo(Parameter parameter, FrameworkElement source)
        {
            var dot = Text.IndexOf('.');
            var head = dot < 0 ? Text : Text.Substring(0, dot);
            var element = source.FindName(head) as DependencyObject ?? FindInScope(source, head) as DependencyObject;
            if (element == null)
            {
                parameter.Value = null;
                return;
            }
            var path = dot < 0 ? DefaultPath(element) : Text.Substring(dot + 1);
            System.Windows.Data.BindingOperations.SetBinding(parameter, Parameter.ValueProperty,
                new System.Windows.Data.Binding(path) { Source = element, Mode = System.Windows.Data.BindingMode.OneWay });
        }

        private static string DefaultPath(DependencyObject element)
        {
            if (element is TreeView || element is Selector) return "SelectedItem";
            if (element is TextBox || element is TextBlock) return "Text";
            if (element is ToggleButton) return "IsChecked";
            if (element is RangeBase) return "Value";
            if (element is PasswordBox) return "Password";
            if (element is DatePicker) return "SelectedDate";
            if (element is Expander) return "IsExpanded";
            return "DataContext";
        }

        public object Evaluate(FrameworkElement source, object eventArgs)
        {
            var text = Text;
            if (text.Length > 1 && (text[0] == '\'' || text[0] == '"'))
            {
                return text.Substring(1, text.Length - 2);
            }
            if (IsLiteral)
            {
                return text; // a number; converted to the parameter type on call
            }
            var dot = text.IndexOf('.');
            var head = dot < 0 ? text : text.Substring(0, dot);
            var path = dot < 0 ? null : text.Substring(dot + 1);
            object root;
            switch (head.ToLowerInvariant())
            {
                case "$eventargs": root = eventArgs; break;
                case "$source":
                case "$this":
                case "$view": root = source; break;
                case "$datacontext": root = source.DataContext; break;
                default:
                    if (MessageBinder.SpecialValues.TryGetValue(head, out var special))
                    {
                        root = special(new ActionExecutionContext { Source = source, EventArgs = eventArgs });
                        break;
                    }
                    root = source.FindName(head) ?? FindInScope(source, head);
                    if (root == null)
                    {
                        return null; // names no element
                    }
                    if (path == null && root is DependencyObject named)
                    {
                        path = DefaultPath(named);
                    }
                    break;
            }
            if (path != null)
            {
                foreach (var name in path.Split('.'))
                {
                    if (root == null)
                    {
                        break;
                    }
                    var property = root.GetType().GetProperty(name);
                    root = property == null ? null : property.GetValue(root, null);
                }
            }
            return root;
        }

        private static object FindInScope(DependencyObject source, string name)
        {
            var current = source;
            while (current != null)
            {
                var element = current as FrameworkElement;
                var found = element?.FindName(name);
                if (found != null)
                {
                    return found;
                }
                current = LogicalTreeHelper.GetParent(current) ?? (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null);
            }
            return null;
        }
    }

    /// <summary>One argument of an ActionMessage.</summary>
    public class Parameter : Freezable, IAttachedObject
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(Parameter), new PropertyMetadata(null, OnValueChanged));

        private DependencyObject associatedObject;

        /// <summary>The action whose guard is checked again when the value changes.</summary>
        internal ActionMessage Owner { get; set; }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Parameter)d).Owner?.UpdateGuard();
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return associatedObject; }
        }

        void IAttachedObject.Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
        }

        void IAttachedObject.Detach()
        {
            associatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new Parameter();
        }
    }

    public sealed class ParameterCollection : AttachableCollection<Parameter>
    {
    }

    /// <summary>Calls the named method of the action target with the parameters when its trigger fires; a Can+name method or property guards it.</summary>
    [ContentProperty("Parameters")]
    public class ActionMessage : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty MethodNameProperty =
            DependencyProperty.Register("MethodName", typeof(string), typeof(ActionMessage), new PropertyMetadata(null));

        private static readonly DependencyPropertyKey ParametersPropertyKey =
            DependencyProperty.RegisterReadOnly("Parameters", typeof(ParameterCollection), typeof(ActionMessage), new PropertyMetadata(null));

        public static readonly DependencyProperty ParametersProperty = ParametersPropertyKey.DependencyProperty;

        private INotifyPropertyChanged guardedTarget;

        public ActionMessage()
        {
            SetValue(ParametersPropertyKey, new ParameterCollection());
        }

        public string MethodName
        {
            get { return (string)GetValue(MethodNameProperty); }
            set { SetValue(MethodNameProperty, value); }
        }

        public ParameterCollection Parameters
        {
            get { return (ParameterCollection)GetValue(ParametersProperty); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Parameters.Attach(AssociatedObject);
            foreach (var parameter in Parameters)
            {
                parameter.Owner = this;
            }
            AssociatedObject.DataContextChanged += OnContextChanged;
            AssociatedObject.Loaded += OnContextChanged;
            View.ExecuteOnLoad(AssociatedObject, (s, e) => BindParameters());
            UpdateGuard();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnContextChanged;
            AssociatedObject.Loaded -= OnContextChanged;
            Watch(null);
            foreach (var parameter in Parameters)
            {
                parameter.Owner = null;
            }
            Parameters.Detach();
            base.OnDetaching();
        }

        /// <summary>Once the element is in its view, each argument that names an element follows that element.</summary>
        private void BindParameters()
        {
            foreach (var parameter in Parameters)
            {
                var expression = parameter.Value as ParameterExpression;
                if (expression != null && !expression.IsLiteral && !expression.Text.StartsWith("$"))
                {
                    expression.BindTo(parameter, AssociatedObject);
                }
            }
            UpdateGuard();
        }

        private void OnContextChanged(object sender, RoutedEventArgs e)
        {
            UpdateGuard();
        }

        private void OnContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateGuard();
        }

        private void Watch(object target)
        {
            if (guardedTarget != null)
            {
                guardedTarget.PropertyChanged -= OnTargetPropertyChanged;
            }
            guardedTarget = target as INotifyPropertyChanged;
            if (guardedTarget != null)
            {
                guardedTarget.PropertyChanged += OnTargetPropertyChanged;
            }
        }

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "Can" + MethodName)
            {
                UpdateGuard();
            }
        }

        /// <summary>Enables the element as the target's guard says, where it has one; an element whose IsEnabled is bound
        /// keeps its binding, as Caliburn leaves it alone.</summary>
        internal void UpdateGuard()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            var target = Action.FindTarget(AssociatedObject);
            if (!ReferenceEquals(target, guardedTarget))
            {
                Watch(target);
            }
            var canExecute = CanExecute(target, null);
            if (canExecute != null && !BindingOperations.IsDataBound(AssociatedObject, UIElement.IsEnabledProperty))
            {
                AssociatedObject.IsEnabled = canExecute.Value;
            }
        }

        private object[] Values(object eventArgs)
        {
            return Parameters.Select(p => p.Value is ParameterExpression expression ? expression.Evaluate(AssociatedObject, eventArgs) : p.Value).ToArray();
        }

        private MethodInfo Method(object target, int count)
        {
            return target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == MethodName && m.GetParameters().Length == count);
        }

        /// <summary>
        /// The guard's answer, null where there is none: a bool method Can+MethodName taking no parameters or the action's
        /// (called with the action's arguments), else a bool property Can+MethodName.
        /// </summary>
        private bool? CanExecute(object target, object eventArgs)
        {
            if (target == null || MethodName == null)
            {
                return null;
            }
            var guards = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "Can" + MethodName && m.ReturnType == typeof(bool) && !m.ContainsGenericParameters).ToList();
            if (guards.Count > 0)
            {
                var method = Method(target, Parameters.Count);
                var types = method == null ? new Type[0] : method.GetParameters().Select(p => p.ParameterType).ToArray();
                var withArguments = types.Length == 0 ? null : guards.FirstOrDefault(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(types));
                if (withArguments != null)
                {
                    return (bool)withArguments.Invoke(target, Arguments(Values(eventArgs), method));
                }
                var plain = guards.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (plain != null)
                {
                    return (bool)plain.Invoke(target, new object[0]);
                }
            }
            var property = target.GetType().GetProperty("Can" + MethodName, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.PropertyType == typeof(bool) ? (bool)property.GetValue(target, null) : (bool?)null;
        }

        private static object[] Arguments(object[] values, MethodInfo method)
        {
            var parameters = method.GetParameters();
            var arguments = new object[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                arguments[i] = Coerce(values[i], parameters[i].ParameterType);
            }
            return arguments;
        }

        protected override void Invoke(object eventArgs)
        {
            var target = Action.FindTarget(AssociatedObject);
            if (target == null)
            {
                throw new InvalidOperationException("No target found for method " + MethodName + ".");
            }
            if (CanExecute(target, eventArgs) == false)
            {
                return;
            }
            var values = Values(eventArgs);
            var method = Method(target, values.Length);
            if (method == null)
            {
                throw new InvalidOperationException("No method " + MethodName + " with " + values.Length + " parameters on " + target.GetType().Name + ".");
            }
            method.Invoke(target, Arguments(values, method));
        }

        private static object Coerce(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            var converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(value.GetType()))
            {
                return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            }
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ActionMessage();
        }
    }
}
