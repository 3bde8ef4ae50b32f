/*
 * Templated WPF control that edits one TriggerConditionInfo and lets the user choose between a bit
 * condition and a word condition. OnApplyTemplate fetches the template parts, applies the optional
 * styles, sets the root grid's DataContext to the condition and binds the radio buttons and both
 * editor boxes to it. The IsChecked bindings are one-way, so the Checked handlers are what write
 * the chosen AddressType back to Condition. The property-changed callbacks push later changes to
 * the condition or the styles into parts that already exist. As an ILocator, it registers the word
 * condition box for locating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Locating;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_BitCondition", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_WordCondition", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_BitCondition", Type = typeof(BitConditionBox))]
    [TemplatePart(Name = "PART_WordCondition", Type = typeof(WordConditionBox))]

    [StyleTypedProperty(Property = "BitConditionStyle", StyleTargetType = typeof(BitConditionBox))]
    [StyleTypedProperty(Property = "WordConditionStyle", StyleTargetType = typeof(WordConditionBox))]
    public class TriggerBox : System.Windows.Controls.Control, ILocator
    {
        /// <summary>
        /// Template parts stay null until OnApplyTemplate runs, which is why the change callbacks
        /// test for null before using them.
        /// </summary>
        private System.Windows.Controls.Grid _root;
        private System.Windows.Controls.RadioButton _bitRadioButton, _wordRadioButton;
        private BitConditionBox _bitCondition;
        private WordConditionBox _wordCondition;

        public static readonly DependencyProperty BitConditionStyleProperty = DependencyProperty.Register(
            "BitConditionStyle",
            typeof(Style),
            typeof(TriggerBox),
            new UIPropertyMetadata(null, OnBitConditionStyleChanged));

        public Style BitConditionStyle
        {
            get { return (Style)GetValue(BitConditionStyleProperty); }
            set { SetValue(BitConditionStyleProperty, value); }
        }

        /// <summary>
        /// Before the template is applied, the style is only stored, and OnApplyTemplate copies it
        /// onto the box later.
        /// </summary>
        private static void OnBitConditionStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerBox triggerBox = sender as TriggerBox;
            if (triggerBox._bitCondition != null)
            {
                triggerBox._bitCondition.Style = e.NewValue as Style;
            }
        }

        public static readonly DependencyProperty WordConditionStyleProperty = DependencyProperty.Register(
            "WordConditionStyle",
            typeof(Style),
            typeof(TriggerBox),
            new UIPropertyMetadata(null, OnWordConditionStyleChanged));

        public Style WordConditionStyle
        {
            get { return (Style)GetValue(WordConditionStyleProperty); }
            set { SetValue(WordConditionStyleProperty, value); }
        }

        private static void OnWordConditionStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerBox triggerBox = sender as TriggerBox;
            if (triggerBox._wordCondition != null)
            {
                triggerBox._wordCondition.Style = e.NewValue as Style;
            }
        }

        /// <summary>
        /// The condition being edited. It becomes the root grid's DataContext, which the relative
        /// bindings set in BindCondition read from.
        /// </summary>
        public static readonly DependencyProperty TriggerConditionInfoProperty = DependencyProperty.Register(
            "TriggerConditionInfo",
            typeof(TriggerConditionInfo),
            typeof(TriggerBox),
            new UIPropertyMetadata(null, OnTriggerConditionInfoChanged));

        public TriggerConditionInfo TriggerConditionInfo
        {
            get { return (TriggerConditionInfo)GetValue(TriggerConditionInfoProperty); }
            set { SetValue(TriggerConditionInfoProperty, value); }
        }

        /// <summary>
        /// Replacing the condition only swaps the root's DataContext. The existing bindings stay in
        /// place and re-evaluate against the new object.
        /// </summary>
        private static void OnTriggerConditionInfoChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerBox triggerBox = sender as TriggerBox;
            if (triggerBox._root != null)
            {
                triggerBox._root.DataContext = e.NewValue;
            }
        }

        static TriggerBox()
        {
            // Makes the control use the default style keyed by its own type, which supplies the
            // template and its parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TriggerBox), new System.Windows.FrameworkPropertyMetadata(typeof(TriggerBox)));
        }

        public override void OnApplyTemplate()
        {
            // In the designer, no parts are fetched, no bindings are set and no handlers are
            // attached.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                _root = this.GetTemplateChild("PART_Root") as System.Windows.Controls.Grid;
                _bitRadioButton = this.GetTemplateChild("PART_BitType") as System.Windows.Controls.RadioButton;
                _wordRadioButton = this.GetTemplateChild("PART_WordType") as System.Windows.Controls.RadioButton;
                _bitCondition = this.GetTemplateChild("PART_BitCondition") as BitConditionBox;
                _wordCondition = this.GetTemplateChild("PART_WordCondition") as WordConditionBox;
                if (BitConditionStyle != null)
                {
                    _bitCondition.Style = BitConditionStyle;
                }
                if (WordConditionStyle != null)
                {
                    _wordCondition.Style = WordConditionStyle;
                }
                // Set before BindCondition so the new bindings have their data source as soon as
                // they are created.
                _root.DataContext = TriggerConditionInfo;
                BindCondition();
                // Because the IsChecked bindings are one-way, these handlers are the only path
                // from the radio buttons back to Condition.
                _bitRadioButton.Checked += _bitRadioButton_Checked;
                _wordRadioButton.Checked += _wordRadioButton_Checked;
            }
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Does nothing while no condition is set.
        /// </summary>
        void _wordRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (TriggerConditionInfo != null)
            {
                TriggerConditionInfo.Condition = AddressType.Word;
            }
        }

        void _bitRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (TriggerConditionInfo != null)
            {
                TriggerConditionInfo.Condition = AddressType.Bit;
            }
        }

        /// <summary>
        /// Each binding uses the registered property's Name as its path, resolved against the
        /// DataContext. Each converter gets the AddressType that its part stands for as parameter,
        /// so Condition alone decides which button shows as checked and which box is visible.
        /// </summary>
        private void BindCondition()
        {
            _bitRadioButton.SetBinding(
                RadioButton.IsCheckedProperty,
                new Binding(TriggerConditionInfo.ConditionProperty.Name)
                {
                    Converter = new EnumToBoolConverter<AddressType>(),
                    ConverterParameter = AddressType.Bit,
                    Mode = BindingMode.OneWay
                });

            _wordRadioButton.SetBinding(
                RadioButton.IsCheckedProperty,
                new Binding(TriggerConditionInfo.ConditionProperty.Name)
                {
                    Converter = new EnumToBoolConverter<AddressType>(),
                    ConverterParameter = AddressType.Word,
                    Mode = BindingMode.OneWay
                });

            _bitCondition.SetBinding(
            BitConditionBox.VisibilityProperty,
            new Binding(TriggerConditionInfo.ConditionProperty.Name)
            {
                Converter = new EnumToVisibilityConverter<AddressType>(),
                ConverterParameter = AddressType.Bit,
                Mode = BindingMode.OneWay
            });

            _wordCondition.SetBinding(
            WordConditionBox.VisibilityProperty,
            new Binding(TriggerConditionInfo.ConditionProperty.Name)
            {
                Converter = new EnumToVisibilityConverter<AddressType>(),
                ConverterParameter = AddressType.Word,
                Mode = BindingMode.OneWay
            });

            // Only the sub-condition references flow into the boxes; a one-way binding never
            // writes a different object back to TriggerConditionInfo.
            _bitCondition.SetBinding(
            BitConditionBox.BitConditionInfoProperty,
            new Binding(TriggerConditionInfo.BitConditionProperty.Name)
            {
                Mode = BindingMode.OneWay
            });
            _wordCondition.SetBinding(
            WordConditionBox.WordConditionInfoProperty,
            new Binding(TriggerConditionInfo.WordConditionProperty.Name)
            {
                Mode = BindingMode.OneWay
            });
        }

        #region ILocator
        /// <summary>
        /// Hands the lookup to LocatingHelper once the view has loaded. The dictionary maps only
        /// the word condition box, so the bit box and the radio buttons have no location entry.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                var dic = new Dictionary<IdentityLocationFrame, FrameworkElement>();

                dic.Add(TriggerConditionLocationTable.wordconditionbox, _wordCondition);

                return dic;
            });
        }
        #endregion
    }
}
