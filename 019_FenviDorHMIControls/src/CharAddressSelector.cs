/*
 * A templated WPF control that shows a CharAddressInfo as its abbreviation in a text box, and
 * opens a modal dialog over that address when the text box is pressed or the button is clicked.
 * OnApplyTemplate fetches the template parts, sets the root grid's DataContext to Address and
 * binds the text one-way to AddressInfo.Abbreviation. Each new Address gets the PropertyChanged
 * subscription moved from the old value, and has its rules rechecked. IsVisibilty is then
 * recomputed from validity, emptiness and IsCheckRule. Outside design mode the constructor
 * subscribes to the event aggregator, so address-label rename and child messages refresh a
 * matching label address. Locate builds the same dialog view model, queues the dialog and hands
 * locating to that view model.
 */
namespace FenviDor.HMI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Torvoto;
    using Torvoto.Services;

    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using FenviDor.Project;
    using Torvoto.Infrastructure;
    using FenviDor.View;
    using FenviDor.Hmi.AddressLabel;
    
    using FenviDor.Hmi;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Project;
    using FenviDor.Models.HMI;
using TreeNode = System.Windows.Forms.TreeNode;

using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Device;
    using System.Threading;
    using System.Threading.Tasks;
    using FenviDor.Asynchronous;
    using Csla;
    using FenviDor.Models;

    /// <summary>
    /// char address selector control class.
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_AddressText", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_PopupAddressSelector", Type = typeof(Button))]
    public class CharAddressSelector : Control, IHandle<AddressLabelNameChangedMessage>, IHandle<AddressLabelChildChangedMessage>, ILocator
    {
        #region Fields

        /// <summary>
        /// root grid.
        /// </summary>
        private Grid root;

        /// <summary>
        /// address abbreviation text.
        /// </summary>
        private TextBox addressText;

        /// <summary>
        /// search address button.
        /// </summary>
        private Button popupAddressSelector;

        #endregion

        #region Events

        /// <summary>
        /// raise event when author select window CharSelectorClosed.
        /// </summary>
        public event EventHandler CharSelectorClosed;

        #endregion

        #region Dependency property

        /// <summary>
        /// Address dependency property
        /// </summary>
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register(
                "Address", 
                typeof(CharAddressInfo),
                typeof(CharAddressSelector),
                new UIPropertyMetadata(null, OnAddressChanged));

        /// <summary>
        /// whether visibility after checking the validity
        /// </summary>
        public static readonly DependencyProperty IsVisibiltyProperty =
            DependencyProperty.Register(
                "IsVisibilty",
                typeof(Visibility),
                typeof(CharAddressSelector),
                new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// whether validade by rule
        /// </summary>
        public static readonly DependencyProperty IsCheckRuleProperty =
            DependencyProperty.Register(
                "IsCheckRule",
                typeof(bool),
                typeof(CharAddressSelector),
                new PropertyMetadata(true));

        #endregion

        #region Public properties

        /// <summary>
        /// gets or sets char address info.
        /// </summary>
        public CharAddressInfo Address
        {
            get
            {
                return (CharAddressInfo)this.GetValue(AddressProperty);
            }

            set
            {
                this.SetValue(AddressProperty, value);
            }
        }

        /// <summary>
        /// gets or sets whether visibility after checking the validity
        /// </summary>
        public Visibility IsVisibilty
        {
            get
            {
                return (Visibility)this.GetValue(IsVisibiltyProperty);
            }

            set
            {
                this.SetValue(IsVisibiltyProperty, value);
            }
        }

        /// <summary>
        /// gets or sets whether validade by rule
        /// </summary>
        public bool IsCheckRule
        {
            get
            {
                return (bool)this.GetValue(IsCheckRuleProperty);
            }

            set
            {
                this.SetValue(IsCheckRuleProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// static construction.
        /// </summary>
        static CharAddressSelector()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(CharAddressSelector),
                new FrameworkPropertyMetadata(typeof(CharAddressSelector)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CharAddressSelector" /> class.
        /// </summary>
        public CharAddressSelector()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Subscription happens per instance outside the designer; Handle methods below
                // only react once subscribed here.
                IoC.Resolve<IEventAggregator>().Subscribe(this);
            }
        }

        /// <summary>
        /// called when address changed.
        /// </summary>
        /// <param name="sender">dependency object.</param>
        /// <param name="e">Property change event arguments.</param>
        private static void OnAddressChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CharAddressSelector charAddressSelector = sender as CharAddressSelector;

            // root stays null until the template is applied; OnApplyTemplate sets the DataContext
            // itself in that case.
            if (charAddressSelector.root != null)
            {
                charAddressSelector.root.DataContext = e.NewValue;
            }

            CharAddressInfo oldAddress = e.OldValue as CharAddressInfo;
            // Detaching from the previous address keeps its later property changes from driving
            // this control's visibility and scroll state.
            if (oldAddress != null)
            {
                oldAddress.PropertyChanged -= charAddressSelector.Address_PropertyChanged;
            }

            if (charAddressSelector.Address != null)
            {
                // Rules are checked first so IsSelfValid is current before the handler call on the
                // next line evaluates it.
                charAddressSelector.Address.AddressInfo.CheckRules();
                // Called directly with null arguments to evaluate the new address at once; the
                // handler never reads sender or e.
                charAddressSelector.Address_PropertyChanged(null, null);
                // The handler is added to each new address after being removed from the
                // previous one above.
                charAddressSelector.Address.PropertyChanged += charAddressSelector.Address_PropertyChanged;
            }
            else
            {
                // With no address, the indicator shows whenever rule checking is on.
                // Address_PropertyChanged instead hides it for a null address, so the two paths
                // differ for null.
                if (charAddressSelector.IsCheckRule)
                {
                    charAddressSelector.IsVisibilty = Visibility.Visible;
                }
                else
                {
                    charAddressSelector.IsVisibilty = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// address property changed.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">property change event argument.</param>
        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Example: IsCheckRule true, IsSelfValid true and Abbreviation equal to string.Empty
            // gives Visible. A null Abbreviation is not equal to string.Empty, so it alone does
            // not show the indicator.
            if (this.IsCheckRule && this.Address != null)
            {
                if (this.Address.AddressInfo.IsSelfValid == false || this.Address.AddressInfo.Abbreviation == string.Empty)
                {
                    this.IsVisibilty = Visibility.Visible;
                }
                else
                {
                    this.IsVisibilty = Visibility.Hidden;
                }
            }
            else
            {
                this.IsVisibilty = Visibility.Hidden;
            }

            // The scroll position is refreshed after every address change, because the
            // abbreviation text may now belong to a different kind of address.
            this.SetAddressTextFlow();
        }
        #region Public Override


        /// <summary>
        /// if dependency property changed.
        /// </summary>
        /// <param name="e">dependency property change event argument.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs the registered change callbacks, so OnAddressChanged has already
            // rewired the subscription before the checks below.
            base.OnPropertyChanged(e);

            // Matching is by property name rather than by DependencyProperty identity.
            if (e.Property.Name == CharAddressSelector.AddressProperty.Name)
            {
                if (e.NewValue == null)
                {
                    // Before the template is applied there is nothing to enable or disable;
                    // OnApplyTemplate applies the same enable and abbreviation update later.
                    if (this.root != null)
                    {
                        this.root.IsEnabled = false;
                    }
                }
                else
                {
                    if (this.root != null)
                    {
                        this.root.IsEnabled = true;
                        this.Address.AddressInfo.UpdateAbbreviation();
                    }
                }
            }

            if (e.Property.Name == CharAddressSelector.IsCheckRuleProperty.Name)
            {
                // Toggling IsCheckRule re-evaluates the indicator for the current address without
                // a property change on the address itself.
                this.Address_PropertyChanged(null, null);
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// search address button click. If show author select window , raise CharSelectorClosed event.
        /// </summary>
        /// <param name="sender">button object.</param>
        /// <param name="e">button click event arguments.</param>
        private void PopupAddressSelector_Click(object sender, RoutedEventArgs e)
        {
            // The button and a mouse press on the text box open the same dialog.
            this.PopupAddressSelector();
        }

        /// <summary>
        /// address text box mouse down event handler.
        /// </summary>
        /// <param name="sender">text box object.</param>
        /// <param name="e">mouse button event.</param>
        private void AddressText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.PopupAddressSelector();
        }

        /// <summary>
        /// if popup char selector window , raise CharSelectorClosed event.
        /// </summary>
        private void PopupAddressSelector()
        {
            try
            {
                // A DeviceConfigurationMissingException thrown while building the view model or
                // showing the dialog becomes a message box; any other exception propagates to the
                // caller.
                CharAddressViewModel vm = new CharAddressViewModel(Address);
                this.Show(vm);
            }
            catch (FenviDor.Hmi.Device.DeviceConfigurationMissingException ex)
            {
                FenviDor.Services.Fs.MessageService.ShowMessage(ex.Message);
                return;
            }
        }
        private void Show(CharAddressViewModel vm)
        {
            // ShowDialog is modal, so CharSelectorClosed is raised only after the dialog closes,
            // whatever the dialog result was.
            IoC.Resolve<Caliburn.Micro.IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.GetNoResizeDialogSettings(450, 400));
            this.CharSelectorClosed?.Invoke(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// handling AddressLabelNameChangedMessage.
        /// </summary>
        /// <param name="message">addreslabel name changed message.</param>
        public void Handle(AddressLabelNameChangedMessage message)
        {
            // Only a label address whose AddressLabelId equals the message's id reacts; any other
            // address ignores the message.
            if (this.Address != null && this.Address.AddressInfo.IsLabelAddress && this.Address.AddressInfo.AddressLabelId == message.AddressLabelID)
            {
                this.Address.AddressInfo.UpdateAbbreviation();
            }
        }

        /// <summary>
        /// handling AddressLabelChildChangedMessage.
        /// </summary>
        /// <param name="message">addreslabel Child message.</param>
        public void Handle(AddressLabelChildChangedMessage message)
        {
            if (this.Address != null && this.Address.AddressInfo.IsLabelAddress && this.Address.AddressInfo.AddressLabelId == message.AddressLabelID)
            {
                // The label-id rule is rechecked before the abbreviation is rebuilt, so validity
                // and text follow the changed label together.
                this.Address.AddressInfo.CheckRules(FenviDor.Models.HMI.AddressInfo.AddressLabelIdProperty);
                this.Address.AddressInfo.UpdateAbbreviation();
            }
        }


        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            if(locatingContext == null)
            {
                // Both arguments are checked before anything is queued on the message loop.
                throw new ArgumentNullException("locatingContext");
            }

            if (errorCallback == null)
            {
                throw new ArgumentNullException("errorCallback");
            }

            return MessageLoop.InvokeAsync(() =>
            {
                CharAddressViewModel vm = new CharAddressViewModel(Address);
                // The modal dialog is queued separately, so its blocking ShowDialog does not hold
                // up the view model's Locate call on the next step.
                MessageLoop.InvokeAsyncAndForget(() =>
                {
                    Show(vm);
                    return;
                });

                // Locating is done by the same view model instance that the queued dialog shows.
                return vm.Locate(locatingContext, token, errorCallback);
            });
        }

        private void SetAddressTextFlow()
        {
            try
            {
                if (this.addressText != null)
                {
                    // A tag device, either the address itself or a referenced address when
                    // UseAddressReference is set, scrolls toward the end by passing MaxWidth as
                    // the offset; any other address scrolls back to the start.
                    if (this.Address != null && this.Address.AddressInfo.IsTagDevice)
                    {
                        this.addressText.ScrollToHorizontalOffset(this.addressText.MaxWidth);
                    }
                    else if (this.Address != null && this.Address.AddressInfo.UseAddressReference && this.Address.AddressInfo.AddressReference != null && this.Address.AddressInfo.AddressReference.IsTagDevice)
                    {
                        this.addressText.ScrollToHorizontalOffset(this.addressText.MaxWidth);
                    }
                    else
                    {
                        this.addressText.ScrollToHorizontalOffset(0);
                    }
                }
            }
            catch (Exception) { }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In the designer no parts are fetched and no handlers are attached, so the control
            // stays inert there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.root = this.GetTemplateChild("PART_Root") as Grid;
                this.addressText = this.GetTemplateChild("PART_AddressText") as TextBox;
                this.popupAddressSelector = this.GetTemplateChild("PART_PopupAddressSelector") as Button;
                this.root.DataContext = this.Address;
                // The binding has no Source, so its path resolves against the root DataContext.
                // The text box therefore shows Address.AddressInfo.Abbreviation and cannot write
                // it back.
                this.addressText.SetBinding(TextBox.TextProperty, new Binding { Path = new PropertyPath("AddressInfo.Abbreviation") , Mode = BindingMode.OneWay});
                if (this.Address == null)
                {
                    this.root.IsEnabled = false;
                }
                else
                {
                    this.root.IsEnabled = true;
                    this.Address.AddressInfo.UpdateAbbreviation();
                }

                this.addressText.PreviewMouseDown += new MouseButtonEventHandler(this.AddressText_PreviewMouseDown);
                this.popupAddressSelector.Click += new RoutedEventHandler(this.PopupAddressSelector_Click);
                // Scroll offsets depend on layout, so the text flow is also set once the text box
                // has loaded.
                this.addressText.Loaded += new RoutedEventHandler(this.AddressText_Loaded);
            }
        }
        private void AddressText_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetAddressTextFlow();
        }
    }
}
