namespace FenviDor.HMI.Controls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Torvoto.Infrastructure;
    using FenviDor.Models.HMI;

    /// <summary>
    /// The address field of the property pages: shows the abbreviation of the bound <see cref="AddressInfo"/>
    /// and opens the address dialog (<see cref="AddressSelectorViewModel"/>) from its button or a click on the text.
    /// Like <see cref="CharAddressSelector"/> for character addresses, it marks an invalid address while
    /// <see cref="IsCheckRule"/> is on.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_AddressText", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_PopupAddressSelector", Type = typeof(Button))]
    public class SmartAddressSelector : Control
    {
        private Grid root;
        private TextBox addressText;
        private Button popupAddressSelector;

        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(AddressInfo), typeof(SmartAddressSelector),
                new UIPropertyMetadata(null, OnAddressChanged));

        public static readonly DependencyProperty DataTypeCaseProperty =
            DependencyProperty.Register("DataTypeCase", typeof(DataTypeCase), typeof(SmartAddressSelector),
                new UIPropertyMetadata(DataTypeCase.Digital));

        public static readonly DependencyProperty IsCheckRuleProperty =
            DependencyProperty.Register("IsCheckRule", typeof(bool), typeof(SmartAddressSelector),
                new PropertyMetadata(true, OnIsCheckRuleChanged));

        public static readonly DependencyProperty IsVisibiltyProperty =
            DependencyProperty.Register("IsVisibilty", typeof(Visibility), typeof(SmartAddressSelector),
                new PropertyMetadata(Visibility.Hidden));

        static SmartAddressSelector()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SmartAddressSelector),
                new FrameworkPropertyMetadata(typeof(SmartAddressSelector)));
        }

        /// <summary>
        /// The pages hand the address in as the selector's DataContext, by name through Caliburn's convention or by
        /// DataContext="{Binding ...}"; a binding on Address takes precedence.
        /// </summary>
        public SmartAddressSelector()
        {
            DataContextChanged += (s, e) =>
            {
                if (BindingOperations.GetBindingExpressionBase(this, AddressProperty) == null && e.NewValue is AddressInfo address)
                    Address = address;
            };
        }

        public AddressInfo Address
        {
            get { return (AddressInfo)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        public DataTypeCase DataTypeCase
        {
            get { return (DataTypeCase)GetValue(DataTypeCaseProperty); }
            set { SetValue(DataTypeCaseProperty, value); }
        }

        public bool IsCheckRule
        {
            get { return (bool)GetValue(IsCheckRuleProperty); }
            set { SetValue(IsCheckRuleProperty, value); }
        }

        /// <summary>Visibility of the invalid-address marker.</summary>
        public Visibility IsVisibilty
        {
            get { return (Visibility)GetValue(IsVisibiltyProperty); }
            set { SetValue(IsVisibiltyProperty, value); }
        }

        private static void OnAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var selector = (SmartAddressSelector)sender;
            if (e.OldValue is AddressInfo oldAddress)
                oldAddress.PropertyChanged -= selector.Address_PropertyChanged;
            if (e.NewValue is AddressInfo newAddress)
            {
                newAddress.CheckRules();
                newAddress.PropertyChanged += selector.Address_PropertyChanged;
            }
            if (selector.root != null)
            {
                selector.root.DataContext = e.NewValue;
                selector.root.IsEnabled = e.NewValue != null;
            }
            selector.RefreshMarker();
        }

        private static void OnIsCheckRuleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((SmartAddressSelector)sender).RefreshMarker();
        }

        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshMarker();
        }

        /// <summary>
        /// With rule checking on, a missing address, a broken rule or an empty abbreviation shows the marker.
        /// </summary>
        private void RefreshMarker()
        {
            if (!IsCheckRule)
                IsVisibilty = Visibility.Hidden;
            else if (Address == null || !Address.IsSelfValid || string.IsNullOrEmpty(Address.Abbreviation))
                IsVisibilty = Visibility.Visible;
            else
                IsVisibilty = Visibility.Hidden;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            root = GetTemplateChild("PART_Root") as Grid;
            addressText = GetTemplateChild("PART_AddressText") as TextBox;
            popupAddressSelector = GetTemplateChild("PART_PopupAddressSelector") as Button;
            if (root != null)
            {
                root.DataContext = Address;
                root.IsEnabled = Address != null;
            }
            if (addressText != null)
            {
                addressText.SetBinding(TextBox.TextProperty, new Binding { Path = new PropertyPath("Abbreviation"), Mode = BindingMode.OneWay });
                addressText.PreviewMouseDown += (s, e) => PopupAddressSelector();
            }
            if (popupAddressSelector != null)
                popupAddressSelector.Click += (s, e) => PopupAddressSelector();
        }

        private void PopupAddressSelector()
        {
            if (Address == null)
                return;
            IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(new AddressSelectorViewModel(Address));
            RefreshMarker();
        }
    }
}
