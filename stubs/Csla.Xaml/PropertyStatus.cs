// Stand-in for Csla.Xaml.PropertyStatus: a small WPF control bound (through its Property binding) to a property of a
// business object; it shows the object's broken rules of that property as a marker with the messages as tooltip.
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Csla.Rules;

namespace Csla.Xaml
{
    public class PropertyStatus : ContentControl
    {
        /// <summary>Bind this to the business object's property whose rules are shown.</summary>
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register(
            "Property", typeof(object), typeof(PropertyStatus), new PropertyMetadata(null, (d, e) => ((PropertyStatus)d).Refresh()));

        /// <summary>The control that edits the property: it shows the same messages as its tooltip.</summary>
        public static readonly DependencyProperty TargetControlProperty = DependencyProperty.Register(
            "TargetControl", typeof(FrameworkElement), typeof(PropertyStatus), new PropertyMetadata(null, (d, e) => ((PropertyStatus)d).Refresh()));

        private INotifyPropertyChanged _source;

        public PropertyStatus()
        {
            Focusable = false;
            IsTabStop = false;
            Visibility = Visibility.Collapsed;
        }

        public object Property
        {
            get => GetValue(PropertyProperty);
            set => SetValue(PropertyProperty, value);
        }

        public FrameworkElement TargetControl
        {
            get => (FrameworkElement)GetValue(TargetControlProperty);
            set => SetValue(TargetControlProperty, value);
        }

        /// <summary>The broken rules of the bound property, errors first.</summary>
        public BrokenRulesCollection BrokenRules { get; private set; } = new BrokenRulesCollection();

        public bool IsValid => BrokenRules.All(r => r.Severity != RuleSeverity.Error);

        public RuleSeverity RuleSeverity => BrokenRules.Count == 0 ? RuleSeverity.Success : BrokenRules.Min(r => r.Severity);

        /// <summary>The object and property name that the Property binding resolves to.</summary>
        private (object source, string name) Target()
        {
            var expression = BindingOperations.GetBindingExpression(this, PropertyProperty);
            if (expression == null)
                return (null, null);
            return (expression.ResolvedSource ?? expression.DataItem, expression.ResolvedSourcePropertyName);
        }

        private void Refresh()
        {
            var (source, name) = Target();
            if (!ReferenceEquals(source, _source))
            {
                if (_source != null)
                    _source.PropertyChanged -= Source_PropertyChanged;
                _source = source as INotifyPropertyChanged;
                if (_source != null)
                    _source.PropertyChanged += Source_PropertyChanged;
            }
            var all = (source as Csla.Core.ICheckRules)?.GetBrokenRules() ?? new BrokenRulesCollection();
            BrokenRules = new BrokenRulesCollection(all.Where(r => r.Property == name).OrderBy(r => r.Severity));
            if (BrokenRules.Count == 0)
            {
                Visibility = Visibility.Collapsed;
                ToolTip = null;
                if (TargetControl != null)
                    TargetControl.ToolTip = null;
                return;
            }
            Visibility = Visibility.Visible;
            ToolTip = string.Join("\n", BrokenRules.Select(r => r.Description));
            if (TargetControl != null)
                TargetControl.ToolTip = ToolTip;
            Content = new TextBlock
            {
                Text = RuleSeverity == RuleSeverity.Error ? "!" : "i",
                FontWeight = FontWeights.Bold,
                Foreground = RuleSeverity == RuleSeverity.Error ? Brushes.Red : Brushes.DarkOrange,
                Margin = new Thickness(2, 0, 2, 0)
            };
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e) => Refresh();
    }
}
