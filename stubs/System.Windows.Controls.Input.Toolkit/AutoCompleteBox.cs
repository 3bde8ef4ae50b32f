// Stand-in for the WPF Toolkit's AutoCompleteBox: a text box whose typed text offers the matching items of ItemsSource in a drop-down.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        public string Parameter { get; private set; }

        public bool Cancel { get; set; }
    }

    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    [TemplatePart(Name = "Text", Type = typeof(TextBox))]
    [TemplatePart(Name = "Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "Selector", Type = typeof(Selector))]
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AutoCompleteBox)d).OnTextChanged()));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AutoCompleteBox)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty MinimumPrefixLengthProperty = DependencyProperty.Register("MinimumPrefixLength", typeof(int), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(1));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(false));

        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AutoCompleteBox));

        public static readonly RoutedEvent PopulatingEvent = EventManager.RegisterRoutedEvent("Populating", RoutingStrategy.Bubble, typeof(PopulatingEventHandler), typeof(AutoCompleteBox));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(AutoCompleteBox));

        private Selector selector;
        private bool settingText;

        static AutoCompleteBox()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            var text = new FrameworkElementFactory(typeof(TextBox), "Text");
            text.SetBinding(TextBox.TextProperty, new Binding("Text") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            root.AppendChild(text);
            var popup = new FrameworkElementFactory(typeof(Popup), "Popup");
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsDropDownOpen") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            popup.SetValue(Popup.StaysOpenProperty, false);
            var list = new FrameworkElementFactory(typeof(ListBox), "Selector");
            list.SetBinding(ItemsControl.ItemTemplateProperty, new Binding("ItemTemplate") { RelativeSource = RelativeSource.TemplatedParent });
            popup.AppendChild(list);
            root.AppendChild(popup);
            TemplateProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(new ControlTemplate(typeof(AutoCompleteBox)) { VisualTree = root }));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int MinimumPrefixLength
        {
            get { return (int)GetValue(MinimumPrefixLengthProperty); }
            set { SetValue(MinimumPrefixLengthProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        public event PopulatingEventHandler Populating
        {
            add { AddHandler(PopulatingEvent, value); }
            remove { RemoveHandler(PopulatingEvent, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (selector != null)
            {
                selector.SelectionChanged -= OnSelectorSelectionChanged;
            }
            selector = GetTemplateChild("Selector") as Selector;
            if (selector != null)
            {
                selector.SelectionChanged += OnSelectorSelectionChanged;
            }
        }

        private void OnTextChanged()
        {
            RaiseEvent(new RoutedEventArgs(TextChangedEvent, this));
            if (settingText)
            {
                return;
            }
            var text = Text ?? string.Empty;
            if (text.Length < MinimumPrefixLength)
            {
                IsDropDownOpen = false;
                return;
            }
            var populating = new PopulatingEventArgs(text) { RoutedEvent = PopulatingEvent, Source = this };
            RaiseEvent(populating);
            if (populating.Cancel)
            {
                return;
            }
            var matches = Matches(text).ToList();
            if (selector != null)
            {
                selector.ItemsSource = matches;
            }
            IsDropDownOpen = matches.Count > 0;
        }

        /// <summary>The items whose text starts with the typed text, ignoring case.</summary>
        private IEnumerable<object> Matches(string text)
        {
            if (ItemsSource == null)
            {
                return Enumerable.Empty<object>();
            }
            return ItemsSource.Cast<object>().Where(item => item != null && item.ToString().StartsWith(text, StringComparison.CurrentCultureIgnoreCase));
        }

        private void OnSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selector.SelectedItem != null)
            {
                SelectedItem = selector.SelectedItem;
            }
        }

        private void OnSelectedItemChanged(object oldItem, object newItem)
        {
            if (newItem != null)
            {
                settingText = true;
                try
                {
                    Text = newItem.ToString();
                }
                finally
                {
                    settingText = false;
                }
                IsDropDownOpen = false;
            }
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, oldItem == null ? new object[0] : new[] { oldItem }, newItem == null ? new object[0] : new[] { newItem }));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || selector == null || !IsDropDownOpen)
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Down:
                    selector.SelectedIndex = Math.Min(selector.SelectedIndex + 1, selector.Items.Count - 1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    selector.SelectedIndex = Math.Max(selector.SelectedIndex - 1, 0);
                    e.Handled = true;
                    break;
                case Key.Escape:
                case Key.Enter:
                    IsDropDownOpen = false;
                    e.Handled = true;
                    break;
            }
        }
    }
}
