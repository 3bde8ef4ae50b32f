/*
 * A templated control for the condition part of an OPC UA address, bound to an
 * OPCUAAddressSelectorInfo. When the template is applied, DataBind binds two radio buttons two-way
 * to ConditionModel through one converter, using the parameters "Bit" and "Word". It also binds
 * two SmartAddressSelector parts one-way to BitAddressInfo and WordAddressInfo. Setting
 * OPCUAAddressSelectorInfo defers a visual state update until the control is loaded. Locate maps
 * two location frames to the two selector fields, which are filled only by DataBind.
 */
namespace FenviDor.HMI.Controls
{
    using System.Collections.Generic;
    using Annotations = Torvoto.Annotations;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    using Caliburn.Micro;
    using FenviDor.Asynchronous;
    using FenviDor.HMI.Controls.Converters;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Models.HMI;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using System;

    /// <summary>
    /// OPCUA  address selector
    /// </summary>
    public class OPCUAAddressSelector : Control, ILocator
    {
        #region Fields

        /// <summary>
        /// Set from the template in DataBind and null until then; Locate hands these fields to the
        /// locating helper.
        /// </summary>
        private SmartAddressSelector wordConditionAddress;

        private SmartAddressSelector bitConditionAddress;

        #endregion
        #region Dependency
        /// <summary>
        ///     OPCUA Address information dependency object
        /// </summary>
        public static readonly DependencyProperty OPCUAAddressSelectorInfoProperty =
            DependencyProperty.Register(
                "OPCUAAddressSelectorInfo",
                typeof(OPCUAAddressSelectorInfo),
                typeof(OPCUAAddressSelector),
                new PropertyMetadata(
                                new PropertyChangedCallback(
                                (sender, e) =>
                                {
                                    // The callback is static, so it recovers the instance from
                                    // sender and skips anything that is not an
                                    // OPCUAAddressSelector.
                                    OPCUAAddressSelector opcAddressSelector = sender as OPCUAAddressSelector;
                                    if (opcAddressSelector != null)
                                    {
                                        opcAddressSelector.UpdateStates();
                                    }
                                })));

        #endregion

        static OPCUAAddressSelector()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(OPCUAAddressSelector),
                new FrameworkPropertyMetadata(typeof(OPCUAAddressSelector)));
        }

        #region Public Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.DataBind();
        }

        private void DataBind()
        {
            // One converter instance serves both radio buttons; the "Bit" or "Word" parameter
            // decides which button counts as checked for a given ConditionModel.
            AddressTypeToRaidoButtonCheckedConverter bitConverter = new AddressTypeToRaidoButtonCheckedConverter();

            // bit模式
            {
                // The radio button is looked up by its template name; if the template lacks that
                // name the result is null.
                var radBitMode = this.GetTemplateChild("radBitMode") as RadioButton;
                this.BindingDataSourceAndUiElement(this, nameof(OPCUAAddressSelectorInfo) + "." + nameof(OPCUAAddressSelectorInfo.ConditionModel), radBitMode, ToggleButton.IsCheckedProperty, BindingMode.TwoWay, bitConverter, "Bit");
            }
            // word模式
            {
                var radWordMode = this.GetTemplateChild("radWordMode") as RadioButton;
                this.BindingDataSourceAndUiElement(this, nameof(OPCUAAddressSelectorInfo) + "." + nameof(OPCUAAddressSelectorInfo.ConditionModel), radWordMode, ToggleButton.IsCheckedProperty, BindingMode.TwoWay, bitConverter, "Word");
            }

            this.bitConditionAddress = this.GetTemplateChild("bitConditionAddress") as SmartAddressSelector;
            // One-way bindings push the address info objects into the selectors; replacing the
            // selector's Address does not write back into OPCUAAddressSelectorInfo.
            this.BindingDataSourceAndUiElement(this, nameof(OPCUAAddressSelectorInfo) + "." + nameof(OPCUAAddressSelectorInfo.BitAddressInfo), this.bitConditionAddress, SmartAddressSelector.AddressProperty, BindingMode.OneWay, null, null);
            this.wordConditionAddress = this.GetTemplateChild("wordConditionAddress") as SmartAddressSelector;
            this.BindingDataSourceAndUiElement(this, nameof(OPCUAAddressSelectorInfo) + "." + nameof(OPCUAAddressSelectorInfo.WordAddressInfo), this.wordConditionAddress, SmartAddressSelector.AddressProperty, BindingMode.OneWay, null, null);
        }

        private void UpdateStates()
        {
            // ExecuteOnLoad runs the action once the control is loaded, so the template children
            // exist when they are looked up.
            Caliburn.Micro.View.ExecuteOnLoad(
                this,
                (sender, args) =>
                {
                    RadioButton checkBox = this.GetTemplateChild("radBitMode") as RadioButton;
                    if (checkBox != null)
                    {
                        // This moves to the BitMode state only when the bit radio button is
                        // checked; no other state is chosen here.
                        if (checkBox.IsChecked.Value)
                        {
                            VisualStateManager.GoToState(this, "BitMode", false);
                        }
                    }
                });
        }
        #endregion
        public Task Locate([Annotations.NotNull] LocatingContext locatingContext, CancellationToken token, [Annotations.NotNull] Action<Error> errorCallback)
        {
            MessageLoop.InvokeAsyncAndForget(() =>
            {
                return;
            });

            // Before the template is applied both fields are null, so the map then holds null
            // elements.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
                { OPCUAAddressSelectorLocationTable.BitConditionAddress    , this.bitConditionAddress },
                { OPCUAAddressSelectorLocationTable.WordConditionAddress    , this.wordConditionAddress }});
        }

        #region Properties

        /// <summary>
        ///     get or set Bit Mode Condition.
        /// </summary>
        public OPCUAAddressSelectorInfo OPCUAAddressSelectorInfo
        {
            get
            {
                return (OPCUAAddressSelectorInfo)this.GetValue(OPCUAAddressSelectorInfoProperty);
            }

            set
            {
                // Setting this value triggers the metadata callback above, which schedules
                // UpdateStates.
                this.SetValue(OPCUAAddressSelectorInfoProperty, value);
            }
        }


        #endregion
    }
}
